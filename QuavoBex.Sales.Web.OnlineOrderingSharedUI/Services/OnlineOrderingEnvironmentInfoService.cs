/*
 * Supplies environment details for the browser-hosted ordering app. Geolocation comes from a
 * JavaScript function called through IJSRuntime, and the platform type comes from the runtime's
 * OperatingSystem checks.
 */
using Microsoft.JSInterop;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Web.Client.Common.Services;
using Microsoft.AspNetCore.Components;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    public class OnlineOrderingEnvironmentInfoService : WebEnvironmentInfoService
    {
        private readonly IJSRuntime _jsRuntime;
        protected NavigationManager _navigationManager;
        public OnlineOrderingEnvironmentInfoService(IJSRuntime jsRuntime, NavigationManager navigationManager)
        {
            _jsRuntime = jsRuntime;
            _navigationManager = navigationManager;
        }
        public override async Task<GeoCoords> GetGeoCoordinates(GeoCoordsAccuracy accuracy, TimeSpan timeout)
        {
            var geoCoords = new GeoCoords();
            try
            {
                // The script gets the accuracy as its enum number and the timeout in milliseconds,
                // so 5 seconds becomes 5000.
                var res = await _jsRuntime.InvokeAsync<WebGeolocationResult>("GetGeoCoordinates", (int)accuracy, timeout.TotalMilliseconds);
                // Only the three known result strings are mapped, and any other string returns the
                // plain new GeoCoords built above.
                if (res.result == "success")
                    geoCoords = new GeoCoords { Result = GeoCoordResult.Success, Latitude = res.latitude, Longitude = res.longitude };
                else if (res.result == "FeatureNotEnabled")
                    geoCoords = new GeoCoords { Result = GeoCoordResult.FeatureNotEnabled };
                else if (res.result == "error")
                    geoCoords = new GeoCoords { Result = GeoCoordResult.Error };

            }
            catch (Exception ex)
            {
                // Any interop failure, such as a missing or throwing script, is reported as
                // FeatureNotEnabled, not as Error.
                geoCoords = new GeoCoords { Result = GeoCoordResult.FeatureNotEnabled };
            }
            return geoCoords;
        }
        public override async Task<PlatformType> GetPlatformType()
        {
            // In Blazor WebAssembly the runtime reports itself as a browser, so it counts as Web,
            // as does Windows.
            if (OperatingSystem.IsWindows() || OperatingSystem.IsBrowser())
                return PlatformType.Web;
            else if (OperatingSystem.IsAndroid())
                return PlatformType.Android;
            else if (OperatingSystem.IsIOS())
                return PlatformType.iOS;
            else
                return PlatformType.Unknown;
        }
        /// <summary>
        /// Shape of the object the script returns; message is carried but not read here.
        /// </summary>
        public class WebGeolocationResult
        {
            public string result { get; set; }
            public double latitude { get; set; }
            public double longitude { get; set; }
            public string message { get; set; }
        }
    }
}
