// Stand-in for the product's backend REST API: checking a customer's bag.
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// POST Orders/ValidateBag with the bag as its body: the bag back with the service charge of
    /// its sales channel worked out on its subtotal, and its delivery charge (StubStore.ValidateBag);
    /// a bag placed as an order (OrderId above 0) is marked expired or completed once that order no
    /// longer waits for its payment or was started more than a day ago.
    /// </summary>
    public static class BagEndpoints
    {
        public static void MapBagEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Orders/ValidateBag", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var bag = await StubJson.ReadAsync<BagUIModel>(request);
                lock (store)
                {
                    store.ValidateBag(systemId, bag);
                    var order = store.Orders.FirstOrDefault(o => o.SystemID == systemId && o.OrderID == bag.OrderId);
                    if (bag.OrderId > 0 && (order == null || order.OrderState != (byte)OrderStatusEnum.waiting || order.CreationTime < DateTime.Now.AddDays(-1)))
                        bag.FailureType = FailureType.OrderExpiredOrCompleted;
                    return StubJson.Reply(bag);
                }
            });
        }
    }
}
