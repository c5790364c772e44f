// Stand-in for the product's backend REST API: branches, their distances and their menus.
using AutoMapper;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Branches/LocationListItems?salesChannelId=&amp;countryId=, Branches/GetNearestLocations (the
    /// same with latitude and longitude, nearest first) and Menus/GetMenuID.
    /// </summary>
    public static class BranchEndpoints
    {
        public static void MapBranchEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Branches/LocationListItems", (int systemId, int salesChannelId, byte countryId, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Locations(store, mapper, systemId, salesChannelId, countryId));
                }
            });

            system.MapGet("/Branches/GetNearestLocations", (int systemId, int salesChannelId, byte countryId, double latitude, double longitude, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    var inMiles = store.SystemCountry(systemId, countryId)?.IsMiles ?? false;
                    var locations = Locations(store, mapper, systemId, salesChannelId, countryId);
                    foreach (var location in locations.Where(l => l.Latitude != null && l.Longitude != null))
                    {
                        location.Distance = Math.Round(Haversine(latitude, longitude, location.Latitude.Value, location.Longitude.Value, inMiles), 2);
                        location.DistanceUnit = (inMiles ? DistanceUnit.Miles : DistanceUnit.Kilometers).ToString();
                    }
                    return StubJson.Reply(locations.OrderBy(l => l.Distance ?? double.MaxValue).ToList());
                }
            });

            system.MapGet("/Menus/GetMenuID", (int systemId, int salesChannelId, int branchId, int? oldMenuId, StubStore store) =>
            {
                lock (store)
                {
                    var menuId = MenuID(store, systemId, branchId, salesChannelId, oldMenuId);
                    return menuId == null ? Results.NotFound() : StubJson.Reply(menuId.Value);
                }
            });
        }

        /// <summary>
        /// The branch's menu for the channel that is open now, else any of its menus for the
        /// channel, or null when it has none.
        /// </summary>
        internal static int? MenuID(StubStore store, int systemId, int branchId, int salesChannelId, int? oldMenuId)
        {
            var menus = ChannelMenus(store, systemId, branchId, salesChannelId);
            var open = menus.Where(bm => ActiveTimes(store, bm).Any(t => t.IsEnabled())).ToList();
            var candidates = open.Count > 0 ? open : menus;
            if (candidates.Count == 0)
                return null;
            // The menu the caller already has stays while it is still one of the branch's.
            return candidates.Any(bm => bm.MenuID == oldMenuId) ? oldMenuId.Value : candidates[0].MenuID;
        }

        /// <summary>
        /// The country's active branches that have a menu for the channel, each with its address,
        /// phone numbers and that channel's menus and active times, mapped for the location list.
        /// </summary>
        private static List<LocationListItemUIModel> Locations(StubStore store, IMapper mapper, int systemId, int salesChannelId, byte countryId)
        {
            var branches = new List<Branch>();
            foreach (var stored in store.Branches.Where(b => b.SystemID == systemId && b.CountryID == countryId && b.Inactive != true).OrderBy(b => b.Position))
            {
                var menus = ChannelMenus(store, systemId, stored.BranchID, salesChannelId);
                if (menus.Count == 0)
                    continue;
                var branch = StubJson.Clone(stored);
                branch.Address = store.Addresses.First(a => a.AddressID == stored.AddressID);
                branch.BranchPhoneNumbers = store.BranchPhoneNumbers.Where(p => p.BranchID == stored.BranchID).ToList();
                branch.BranchMenus = menus.Select(bm =>
                {
                    var menu = StubJson.Clone(bm);
                    menu.MenuActiveTimes = ActiveTimes(store, bm);
                    return menu;
                }).ToList();
                branches.Add(branch);
            }
            return mapper.Map<List<LocationListItemUIModel>>(branches);
        }

        /// <summary>
        /// The branch's menus for the channel that are not disabled.
        /// </summary>
        internal static List<BranchMenu> ChannelMenus(StubStore store, int systemId, int branchId, int salesChannelId)
        {
            return store.BranchMenus.Where(bm => bm.SystemID == systemId && bm.BranchID == branchId && bm.SalesChannelID == salesChannelId && !bm.Disabled).ToList();
        }

        private static List<MenuActiveTime> ActiveTimes(StubStore store, BranchMenu branchMenu)
        {
            return store.MenuActiveTimes.Where(t => t.BranchMenuID == branchMenu.BranchMenuID).ToList();
        }

        /// <summary>
        /// Great-circle distance between two points, in miles or kilometres.
        /// </summary>
        internal static double Haversine(double latitude1, double longitude1, double latitude2, double longitude2, bool inMiles)
        {
            const double toRadians = Math.PI / 180;
            var dLatitude = (latitude2 - latitude1) * toRadians;
            var dLongitude = (longitude2 - longitude1) * toRadians;
            var a = Math.Pow(Math.Sin(dLatitude / 2), 2) + Math.Cos(latitude1 * toRadians) * Math.Cos(latitude2 * toRadians) * Math.Pow(Math.Sin(dLongitude / 2), 2);
            return 2 * Math.Asin(Math.Sqrt(a)) * (inMiles ? 3958.8 : 6371.0);
        }
    }
}
