using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// What the client runs on: version, platform, connectivity and the device's position.
    /// </summary>
    public interface IEnvironmentInfoService
    {
        Task<AppVersionDto> GetAppVersion();
        Task<EnvironmentType> GetEnvironmentType();
        Task<GeoCoords> GetGeoCoordinates(GeoCoordsAccuracy accuracy, TimeSpan timeout);
        Task<GeoCoords> GetLastKnownGeoCoordinates();
        Task<PlatformType> GetPlatformType();
        Task<bool> IsOnline();
        Task<bool> IsOnWifi();
    }
}
