/*
 * Declares a postcode lookup that yields one AddressResult and takes a Command<AddressResult>
 * alongside the postcode. It also declares a geo-coordinate lookup and two settable Action
 * callbacks.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.UIModels;
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public interface IPostcodeLookupService
    {
        Task<AddressResult> LookupPostcode(string postcode, Command<AddressResult> selectAddressCommand);
        Task<GeoCoords> GetPostcodeGeoCoords(string postCode);
        Action AddedNewAddressForCheckOut { get; set; }
        Action AddedNewAddressForOnlineOrdering { get; set; }
    }
}
