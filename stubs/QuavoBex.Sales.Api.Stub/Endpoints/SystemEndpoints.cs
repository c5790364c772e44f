// Stand-in for the product's backend REST API: health, the system's countries and its settings.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Health/ShakeApiHands, Countries/SystenCountries, Countries/GetSystemCountryBySubDomain and
    /// Settings/GetSettingsValueBySystemId.
    /// </summary>
    public static class SystemEndpoints
    {
        public static void MapSystemEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Health/ShakeApiHands", () => Results.Ok());

            system.MapGet("/Countries/SystenCountries", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var countryIds = store.SystemsCountries.Where(sc => sc.SystemID == systemId).Select(sc => sc.CountryID).ToList();
                    return StubJson.Reply(store.Countries.Where(c => countryIds.Contains(c.CountryID)).Select(c => WithCurrency(store, c)).ToList());
                }
            });

            system.MapGet("/Countries/GetSystemCountryBySubDomain", (int systemId, string subDomain, StubStore store) =>
            {
                lock (store)
                {
                    var row = store.SystemsCountries.FirstOrDefault(sc => sc.SystemID == systemId && string.Equals(sc.OnlineOrderingSubDomain, subDomain, StringComparison.OrdinalIgnoreCase));
                    if (row == null)
                        return Results.NotFound();
                    var reply = StubJson.Clone(row);
                    reply.Country = WithCurrency(store, store.Countries.First(c => c.CountryID == row.CountryID));
                    return StubJson.Reply(reply);
                }
            });

            system.MapGet("/Settings/GetSettingsValueBySystemId", (int systemId, string settingName, StubStore store) =>
            {
                lock (store)
                {
                    // A system-wide row wins over rows for one country or branch.
                    var setting = store.Settings.Where(s => s.SystemId == systemId && s.SettingName == settingName).OrderBy(s => s.CountryId.HasValue).ThenBy(s => s.BranchId.HasValue).FirstOrDefault();
                    return setting == null ? Results.NotFound() : StubJson.Reply(setting.SettingValue);
                }
            });
        }

        private static Country WithCurrency(StubStore store, Country country)
        {
            var reply = StubJson.Clone(country);
            reply.Currency = store.Currencies.FirstOrDefault(c => c.CurrencyID == country.CurrencyID);
            return reply;
        }
    }
}
