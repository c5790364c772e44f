// Stand-in for the product's backend REST API: the delivery settings of the branches' menus and the delivery prices by distance or postcode.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Delivery/GetDeliverySettingById?branchId=&amp;branchMenuId=, UpdateDeliverySettings (the saved
    /// branch menu, null when refused), GetDeliveryPricesByBranchMenu?branchId= (the branch's prices),
    /// GetDeliveryPricingById?id=, NewDeliveryPrice (false when refused), UpdateDeliveryPrice (null
    /// when refused) and DeleteDeliveryRadiusPrice?id=. A price is for a distance range, or for a
    /// postcode; a branch's distance ranges do not overlap and no amount is negative.
    /// </summary>
    public static class DeliveryEndpoints
    {
        public static void MapDeliveryEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Delivery/GetDeliverySettingById", (int systemId, int branchId, int branchMenuId, StubStore store) =>
            {
                lock (store)
                {
                    var branchMenu = BranchMenu(store, systemId, branchId, branchMenuId);
                    if (branchMenu == null)
                        return Results.NotFound();
                    return StubJson.Reply(new DeliverySettingsDto
                    {
                        BranchMenuID = branchMenu.BranchMenuID,
                        BranchID = branchMenu.BranchID,
                        Name = store.Menus.FirstOrDefault(m => m.MenuID == branchMenu.MenuID)?.Name,
                        BranchName = store.Branches.First(b => b.BranchID == branchMenu.BranchID).Name,
                        ChannelName = store.SalesChannels.FirstOrDefault(c => c.SalesChannelID == branchMenu.SalesChannelID)?.ChannelName,
                        SpecialRangeMiles = branchMenu.SpecialRangeMiles,
                        SpecialRangeDeliveryPrice = branchMenu.SpecialRangeDeliveryPrice,
                        MinOrderAmountForDelivery = branchMenu.MinOrderAmountForDelivery,
                        OrderAmountForFreeDelivery = branchMenu.OrderAmountForFreeDelivery,
                        MaxDeliveryDistanceMiles = branchMenu.MaxDeliveryDistanceMiles,
                        DeliveryPerMilePrice = branchMenu.DeliveryPerMilePrice,
                        DeliveryFixedPrice = branchMenu.DeliveryFixedPrice
                    });
                }
            });

            system.MapPost("/Delivery/UpdateDeliverySettings", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<DeliverySettingsDto>(request);
                lock (store)
                {
                    var branchMenu = sent == null ? null : BranchMenu(store, systemId, sent.BranchID, sent.BranchMenuID);
                    var amounts = new[] { sent?.SpecialRangeDeliveryPrice, sent?.MinOrderAmountForDelivery, sent?.OrderAmountForFreeDelivery, sent?.DeliveryPerMilePrice, sent?.DeliveryFixedPrice };
                    if (branchMenu == null || amounts.Any(a => a < 0) || sent.SpecialRangeMiles < 0 || sent.MaxDeliveryDistanceMiles < 0)
                        return StubJson.Reply(null);
                    branchMenu.SpecialRangeMiles = sent.SpecialRangeMiles;
                    branchMenu.SpecialRangeDeliveryPrice = sent.SpecialRangeDeliveryPrice;
                    branchMenu.MinOrderAmountForDelivery = sent.MinOrderAmountForDelivery;
                    branchMenu.OrderAmountForFreeDelivery = sent.OrderAmountForFreeDelivery;
                    branchMenu.MaxDeliveryDistanceMiles = sent.MaxDeliveryDistanceMiles;
                    branchMenu.DeliveryPerMilePrice = sent.DeliveryPerMilePrice;
                    branchMenu.DeliveryFixedPrice = sent.DeliveryFixedPrice;
                    return StubJson.Reply(branchMenu);
                }
            });

            system.MapGet("/Delivery/GetDeliveryPricesByBranchMenu", (int systemId, int branchId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.DeliveryRadiusPrices.Where(p => p.SystemID == systemId && p.BranchID == branchId).OrderBy(p => p.PostCode).ThenBy(p => p.FromDistance).ToList());
                }
            });

            system.MapGet("/Delivery/GetDeliveryPricingById", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var price = store.DeliveryRadiusPrices.FirstOrDefault(p => p.SystemID == systemId && p.DeliveryRadiusPricingId == id);
                    return price == null ? Results.NotFound() : StubJson.Reply(price);
                }
            });

            system.MapPost("/Delivery/NewDeliveryPrice", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<MDeliveryRadiusPricing>(request);
                lock (store)
                {
                    if (!IsValid(store, systemId, sent))
                        return StubJson.Reply(false);
                    sent.SystemID = systemId;
                    sent.DeliveryRadiusPricingId = StubStore.NextId(store.DeliveryRadiusPrices, p => p.DeliveryRadiusPricingId);
                    store.DeliveryRadiusPrices.Add(sent);
                    return StubJson.Reply(true);
                }
            });

            system.MapPost("/Delivery/UpdateDeliveryPrice", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<MDeliveryRadiusPricing>(request);
                lock (store)
                {
                    var index = store.DeliveryRadiusPrices.FindIndex(p => p.SystemID == systemId && p.DeliveryRadiusPricingId == sent?.DeliveryRadiusPricingId);
                    if (index < 0 || !IsValid(store, systemId, sent))
                        return StubJson.Reply(null);
                    sent.SystemID = systemId;
                    store.DeliveryRadiusPrices[index] = sent;
                    return StubJson.Reply(sent);
                }
            });

            system.MapDelete("/Delivery/DeleteDeliveryRadiusPrice", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    return store.DeliveryRadiusPrices.RemoveAll(p => p.SystemID == systemId && p.DeliveryRadiusPricingId == id) == 0 ? Results.NotFound() : Results.Ok();
                }
            });
        }

        private static BranchMenu BranchMenu(StubStore store, int systemId, int branchId, int branchMenuId)
        {
            return store.BranchMenus.FirstOrDefault(bm => bm.SystemID == systemId && bm.BranchID == branchId && bm.BranchMenuID == branchMenuId);
        }

        /// <summary>
        /// A price of one of the system's branches, with no negative amount, and either for a
        /// postcode or for a distance range that does not overlap the branch's other ranges.
        /// </summary>
        private static bool IsValid(StubStore store, int systemId, MDeliveryRadiusPricing price)
        {
            if (price == null || !store.Branches.Any(b => b.SystemID == systemId && b.BranchID == price.BranchID) || price.DeliveryCharge < 0 || price.MinOrderAmount < 0)
                return false;
            if (!string.IsNullOrWhiteSpace(price.PostCode))
                return true;
            return price.FromDistance >= 0 && price.ToDistance > price.FromDistance
                && !store.DeliveryRadiusPrices.Any(p => p.BranchID == price.BranchID && p.DeliveryRadiusPricingId != price.DeliveryRadiusPricingId && string.IsNullOrWhiteSpace(p.PostCode)
                    && p.FromDistance < price.ToDistance && price.FromDistance < p.ToDistance);
        }
    }
}
