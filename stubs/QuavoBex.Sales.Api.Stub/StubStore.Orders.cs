// Stand-in for the product's backend REST API: the customers' orders and the bags they were placed from, in the in-memory store.
using System.Globalization;
using Newtonsoft.Json;
using QuavoBex.Sales.Api.Stub.Endpoints;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        /// <summary>
        /// Orders; PaymentSessionID names the checkout session an order is paid through.
        /// </summary>
        public List<Order> Orders { get; set; } = new List<Order>();

        /// <summary>
        /// The bag each order was placed from, as JSON.
        /// </summary>
        public List<BagUITemp> BagUITemps { get; set; } = new List<BagUITemp>();

        /// <summary>
        /// Works out the bag's service charge from its sales channel and, for delivery to one of
        /// its customer's addresses, the delivery charge of the distance in miles from the branch
        /// (none from the free-delivery amount on), or a failure message when the branch does not
        /// deliver there or the order is below that distance's minimum. The caller holds the lock.
        /// </summary>
        public void ValidateBag(int systemId, BagUIModel bag)
        {
            var channel = SalesChannels.FirstOrDefault(c => c.SystemID == systemId && c.SalesChannelID == bag.SalesChannelID);
            bag.ServiceCharge = Math.Round(bag.Subtotal * (channel?.ServiceChargePercent ?? 0) / 100, 2);
            bag.DeliveryCharge = decimal.Zero;
            bag.FailureMessage = null;
            if (channel?.SalesChannelTypeID != SalesChannelType.HOME_DELIVERY || bag.DeliveryAddressID == null)
                return;
            var address = CustomerAddresses.Any(c => c.CustomerID == bag.CustomerID && c.AddressID == bag.DeliveryAddressID && c.IsArchived != true)
                ? Addresses.FirstOrDefault(a => a.SystemID == systemId && a.AddressID == bag.DeliveryAddressID) : null;
            var branchAddress = Addresses.FirstOrDefault(a => a.AddressID == Branches.FirstOrDefault(b => b.SystemID == systemId && b.BranchID == bag.BranchID)?.AddressID);
            var point = address == null ? null : PostcodeEndpoints.Find(this, address.Postcode);
            var menu = BranchMenus.FirstOrDefault(m => m.SystemID == systemId && m.BranchID == bag.BranchID && m.SalesChannelID == bag.SalesChannelID);
            var miles = point == null || branchAddress?.Latitude == null ? double.MaxValue
                : BranchEndpoints.Haversine(branchAddress.Latitude.Value, branchAddress.Longitude.Value, double.Parse(point.latitude, CultureInfo.InvariantCulture), double.Parse(point.longitude, CultureInfo.InvariantCulture), true);
            var price = DeliveryRadiusPrices.FirstOrDefault(p => p.BranchMenuId == menu?.BranchMenuID && (double)p.FromDistance <= miles && miles < (double)p.ToDistance);
            bag.DeliveryAddress = address == null ? null
                : string.Join(", ", new[] { $"{address.Line2} {address.Line1}".Trim(), address.Line3, address.TownCity, address.Postcode }.Where(line => !string.IsNullOrWhiteSpace(line)));
            if (price == null || miles > (menu.MaxDeliveryDistanceMiles ?? double.MaxValue))
                bag.FailureMessage = "Sorry, we do not deliver to this address.";
            else if (bag.Subtotal < price.MinOrderAmount)
                bag.FailureMessage = $"Delivery to this address is for orders of {bag.CurrencySymbol}{price.MinOrderAmount.ToString("0.00", CultureInfo.InvariantCulture)} or more.";
            else
                bag.DeliveryCharge = bag.Subtotal >= (menu.OrderAmountForFreeDelivery ?? decimal.MaxValue) ? decimal.Zero : price.DeliveryCharge;
        }

        /// <summary>
        /// Records the bag as the customer's new order, waiting for its payment. The caller holds
        /// the lock.
        /// </summary>
        public Order AddOrder(int systemId, BagUIModel bag, Customer customer)
        {
            var order = new Order
            {
                OrderID = Orders.Select(o => o.OrderID).DefaultIfEmpty(1000).Max() + 1,
                SystemID = systemId,
                CustomerID = customer.CustomerID,
                BranchID = bag.BranchID,
                SalesChannelID = bag.SalesChannelID,
                OrderState = (byte)OrderStatusEnum.waiting,
                CreationTime = DateTime.Now,
                Discount = bag.VoucherUsedValue + bag.StorePromotionUsedValue,
                DeliveryCharge = bag.DeliveryCharge,
                ServiceCharge = bag.ServiceCharge,
                Total = bag.Total,
                CollectionTime = bag.CollectionDeliveryTime,
                DeliveryAddressID = bag.DeliveryAddressID,
                Notes = bag.Notes
            };
            order.Name = $"{customer.FirstName} {customer.LastName} ({order.OrderID})";
            bag.OrderId = order.OrderID;
            bag.OrderDate = order.CreationTime;
            bag.Name = order.Name;
            Orders.Add(order);
            BagUITemps.Add(new BagUITemp { OrderID = order.OrderID, BagUIModel = JsonConvert.SerializeObject(bag, StubJson.Settings) });
            return order;
        }

        /// <summary>
        /// The order as a bag; a waiting order is placed (succeeded) once its checkout session is
        /// paid. The caller holds the lock.
        /// </summary>
        public BagUIModel OrderBag(Order order)
        {
            if (order.OrderState == (byte)OrderStatusEnum.waiting && IsPaid(order.PaymentSessionID))
            {
                order.OrderState = (byte)OrderStatusEnum.succeeded;
                order.PaymentTime = DateTime.Now;
            }
            var bag = JsonConvert.DeserializeObject<BagUIModel>(BagUITemps.First(b => b.OrderID == order.OrderID).BagUIModel, StubJson.Settings);
            bag.OrderState = order.OrderState;
            return bag;
        }
    }
}
