// Stand-in for the product's backend REST API: checking a customer's bag.
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// POST Orders/ValidateBag with the bag as its body: the bag back with the service charge of
    /// its sales channel worked out on its subtotal, and its delivery charge (StubStore.ValidateBag).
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
                    return StubJson.Reply(bag);
                }
            });
        }
    }
}
