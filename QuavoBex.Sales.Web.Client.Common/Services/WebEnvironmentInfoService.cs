/*
 * Gives fixed environment answers for the browser client. The version has the largest possible
 * major number, and online and Wi-Fi checks return true. Environment type, platform and location
 * return a null Task rather than a completed one.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebEnvironmentInfoService : IEnvironmentInfoService
    {
        public async Task<AppVersionDto> GetAppVersion()
        {
            // int.MaxValue is the largest value an int can hold, so no other major version number
            // is greater than this one.
            return new AppVersionDto { MajorVersion = int.MaxValue };
        }

        public Task<EnvironmentType> GetEnvironmentType()
        {
            return null;
        }

        /// <summary>
        /// Virtual, so a derived class can override it to provide real coordinates.
        /// </summary>
        public virtual Task<GeoCoords> GetGeoCoordinates(GeoCoordsAccuracy accuracy, TimeSpan timeout)
        {
            return null;
        }

        public Task<GeoCoords> GetLastKnownGeoCoordinates()
        {
            return null;
        }

        /// <summary>
        /// Virtual, so a derived class can override it to report a real platform.
        /// </summary>
        public virtual Task<PlatformType> GetPlatformType()
        {
            return null;
        }

        public async Task<bool> IsOnline()
        {
            return true;
        }

        public async Task<bool> IsOnWifi()
        {
            return true;
        }
    }
}
