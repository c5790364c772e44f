// Stand-in for the product's backend REST API: checking a customer's bag.
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// POST Orders/ValidateBag with the bag as its body: the bag back with the service charge of
    /// its sales channel worked out on its subtotal, or marked expired when it belongs to an order
    /// (OrderId above 0) started more than a day ago.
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
                    var channel = store.SalesChannels.FirstOrDefault(c => c.SystemID == systemId && c.SalesChannelID == bag.SalesChannelID);
                    bag.ServiceCharge = Math.Round(bag.Subtotal * (channel?.ServiceChargePercent ?? 0) / 100, 2);
                    if (bag.OrderId > 0 && bag.OrderDate < DateTime.Now.AddDays(-1))
                        bag.FailureType = FailureType.OrderExpiredOrCompleted;
                    return StubJson.Reply(bag);
                }
            });
        }
    }
}
