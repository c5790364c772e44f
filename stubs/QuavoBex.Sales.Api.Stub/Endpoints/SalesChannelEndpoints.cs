// Stand-in for the product's backend REST API: the system's sales channels.
using AutoMapper;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// SalesChannels/GetSalesChannelBySystemID and SalesChannels/HomeListItems?countryID=&amp;includeHidden=,
    /// both in Position order.
    /// </summary>
    public static class SalesChannelEndpoints
    {
        public static void MapSalesChannelEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/SalesChannels/GetSalesChannelBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.SalesChannels.Where(c => c.SystemID == systemId).OrderBy(c => c.Position).ToList());
                }
            });

            system.MapGet("/SalesChannels/HomeListItems", (int systemId, int countryID, bool includeHidden, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    // The home page shows channels visible on it (no value means home and shop);
                    // includeHidden adds the shop-only and hidden ones.
                    var channels = store.SalesChannels
                        .Where(c => c.SystemID == systemId && (c.CountryID == null || c.CountryID == countryID))
                        .Where(c => includeHidden || c.Visible == null || c.Visible == SalesChannelVisibility.HomeAndShopPage || c.Visible == SalesChannelVisibility.HomePage)
                        .OrderBy(c => c.Position)
                        .ToList();
                    return StubJson.Reply(mapper.Map<List<HomeListItemUIModel>>(channels));
                }
            });
        }
    }
}
