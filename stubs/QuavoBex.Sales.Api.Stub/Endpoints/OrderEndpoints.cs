// Stand-in for the product's backend REST API: collection times, placing a bag as an order paid on the billing stand-in's page, and the customers' orders.
using System.Globalization;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Orders/GetCollectionTimes?branchId=&amp;salesChannelId= gives the quarter hours of the next
    /// day, from the branch's collection or delivery wait time on, in which its menu for the
    /// channel is active. POST Orders/PostBag?returnUrl= with the bag as its body checks the bag
    /// again, records the order and opens a checkout session for its total, whose page returns to
    /// returnUrl followed by "/" and the order's id; it answers with the page's address.
    /// Orders/CompleteOnlineOrder?orderId= gives the order as a bag, placed once paid, and
    /// Orders/GetCustomerOrders?customerId= the customer's placed orders, newest first.
    /// </summary>
    public static class OrderEndpoints
    {
        public static void MapOrderEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Orders/GetCollectionTimes", (int systemId, int branchId, int salesChannelId, StubStore store) =>
            {
                lock (store)
                {
                    var branch = store.Branches.FirstOrDefault(b => b.SystemID == systemId && b.BranchID == branchId);
                    var menu = BranchEndpoints.ChannelMenus(store, systemId, branchId, salesChannelId).FirstOrDefault();
                    var delivery = store.SalesChannels.Any(c => c.SalesChannelID == salesChannelId && c.SalesChannelTypeID == SalesChannelType.HOME_DELIVERY);
                    var times = new List<CollectionTimeDto>();
                    var now = DateTime.Now;
                    var ready = now.AddMinutes(delivery ? branch?.DeliveryWaitTime ?? 0 : branch?.CollectionWaitTime ?? 0);
                    for (var slot = ready.Date.AddMinutes(Math.Ceiling(ready.TimeOfDay.TotalMinutes / 15) * 15); menu != null && slot < now.AddDays(1); slot = slot.AddMinutes(15))
                    {
                        if (store.MenuActiveTimes.Any(t => t.BranchMenuID == menu.BranchMenuID && !t.Disabled && t.DayOfWeek == slot.DayOfWeek && t.StartTime <= slot.TimeOfDay && slot.TimeOfDay <= t.EndTime))
                            times.Add(new CollectionTimeDto { Time = slot, TimeStr = slot.ToString(slot.Date == now.Date ? "'Today' HH:mm" : "'Tomorrow' HH:mm", CultureInfo.InvariantCulture) });
                    }
                    return StubJson.Reply(times);
                }
            });

            system.MapPost("/Orders/PostBag", async (int systemId, string returnUrl, HttpRequest request, StubStore store) =>
            {
                var bag = await StubJson.ReadAsync<BagUIModel>(request);
                lock (store)
                {
                    store.ValidateBag(systemId, bag);
                    var customer = store.FindCustomer(systemId, bag.CustomerID);
                    var failure = customer == null ? "Please sign in to place your order."
                        : !bag.HasItems ? "Your basket is empty."
                        : bag.CollectionDeliveryTime == null ? "Please choose a time for your order."
                        : bag.FailureMessage;
                    if (failure != null)
                        return StubJson.Reply(new CheckoutUrlDto { IsSuccessfulOrder = false, FailureType = FailureType.OrderValidation, FailureMessage = failure, FailureMessageTitle = "Your Order" });
                    var order = store.AddOrder(systemId, bag, customer);
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pi_"),
                        Gateway = "stripe",
                        Amount = (long)Math.Round(bag.Total * 100),
                        Currency = bag.CurrencyCode?.ToLowerInvariant(),
                        Reference = order.OrderID.ToString(CultureInfo.InvariantCulture)
                    };
                    store.GatewayPayments.Add(payment);
                    var back = $"{returnUrl.TrimEnd('/')}/{order.OrderID}";
                    var session = store.OpenCheckoutSession("cs_test_", payment.Id, back, back, customer.EmailAddress);
                    order.PaymentSessionID = session.Id;
                    return StubJson.Reply(new CheckoutUrlDto { Url = HostedCheckoutEndpoints.PageUrl(request, session), PaymentToken = session.Id, OrderID = order.OrderID, OrderDate = order.CreationTime });
                }
            });

            system.MapGet("/Orders/CompleteOnlineOrder", (int systemId, int orderId, StubStore store) =>
            {
                lock (store)
                {
                    var order = store.Orders.FirstOrDefault(o => o.SystemID == systemId && o.OrderID == orderId);
                    return order == null ? Results.NotFound() : StubJson.Reply(store.OrderBag(order));
                }
            });

            system.MapGet("/Orders/GetCustomerOrders", (int systemId, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    var placed = OrderStatusCodes.GetOrderSuccessStatusCode();
                    return StubJson.Reply(store.Orders.Where(o => o.SystemID == systemId && o.CustomerID == customerId).Select(store.OrderBag)
                        .Where(b => placed.Contains(b.OrderState)).OrderByDescending(b => b.OrderDate).ToList());
                }
            });
        }
    }
}
