// Stand-in for the product's backend REST API: health, the system's countries and its settings.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Health/ShakeApiHands, Countries/SystenCountries, Countries/GetSystemCountryBySubDomain,
    /// Countries/GetSystemCountry?countryId=, Countries/GetCountryDialingCodes and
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
                    return row == null ? Results.NotFound() : StubJson.Reply(WithCountry(store, row));
                }
            });

            system.MapGet("/Countries/GetSystemCountry", (int systemId, byte countryId, StubStore store) =>
            {
                lock (store)
                {
                    var row = store.SystemsCountries.FirstOrDefault(sc => sc.SystemID == systemId && sc.CountryID == countryId);
                    return row == null ? Results.NotFound() : StubJson.Reply(WithCountry(store, row));
                }
            });

            system.MapGet("/Countries/GetCountryDialingCodes", (StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.CountryDialingCodes);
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

        /// <summary>
        /// A copy of the system's country row with its country and that country's currency, and its
        /// payment gateway account.
        /// </summary>
        private static SystemsCountries WithCountry(StubStore store, SystemsCountries row)
        {
            var reply = StubJson.Clone(row);
            reply.Country = WithCurrency(store, store.Countries.First(c => c.CountryID == row.CountryID));
            reply.PaymentGatewayAccount = store.PaymentGatewayAccounts.FirstOrDefault(a => a.PaymentGatewayAccountID == row.PaymentGatewayAccountID);
            return reply;
        }

        private static Country WithCurrency(StubStore store, Country country)
        {
            var reply = StubJson.Clone(country);
            reply.Currency = store.CountryCurrency(country.CountryID);
            return reply;
        }
    }
}
