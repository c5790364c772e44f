/*
 * Declares postcode data queries: the address response for a postcode and that postcode's
 * geographic coordinates.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.UIModels;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public interface IPostCodesDataService
    {
        Task<getAddressResponse> GetAddressesByPostCode(string postCode);
        Task<GeoCoords> GetPostcodeGeoCoords(string postCode);
    }
}
