/*
 * Looks up postcode data from a remote postcodes API for the web client: one method returns the
 * addresses at a postcode and the other its geographic coordinates. Each builds a request URL from
 * the configured base address, the postcode and the system ID, then hands it to the inherited
 * GetAsync, which performs the request and produces the typed result.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebPostCodesDataService : BaseHttpClientService, IPostCodesDataService
    {
        /// <summary>
        /// Holds no state of its own; every dependency goes straight to the base HTTP client
        /// service.
        /// </summary>
        public WebPostCodesDataService(Globals globals, ILocalStorageService localStorageService, ICacheService cacheService, IEnvironmentInfoService environmentInfoService, ILoggingApiService loggingApiService) : base(globals, localStorageService, cacheService, environmentInfoService, loggingApiService)
        {
        }

        public async Task<getAddressResponse> GetAddressesByPostCode(string postCode)
        {
            // Because the relative path starts with a slash, it resolves from the host root, so
            // any path segment in the base URL is discarded and only its scheme, host and port
            // survive.
            var urlPath = new Uri(_globals.SalesPostCodesApiBaseUrl, $"/api/GetAddressesByPostCode/{postCode}/{_globals.SystemID}/");
            return await GetAsync<getAddressResponse>(urlPath.AbsoluteUri);
        }
        public async Task<GeoCoords> GetPostcodeGeoCoords(string postCode)
        {
            // Built the same way as the address lookup; only the endpoint name and the result type
            // differ.
            var urlPath = new Uri(_globals.SalesPostCodesApiBaseUrl, $"/api/GetPostcodeGeoCoords/{postCode}/{_globals.SystemID}/");
            return await GetAsync<GeoCoords>(urlPath.AbsoluteUri);
        }
    }
}
