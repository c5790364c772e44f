using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// Finds the addresses and position of a postcode. With one address it is picked at once;
    /// with several the customer picks one from a popup.
    /// </summary>
    public class PostcodeLookupService : IPostcodeLookupService
    {
        private readonly INavService _navService;
        private readonly IPostCodesDataService _postCodesDataService;

        public PostcodeLookupService(INavService navService, IPostCodesDataService postCodesDataService)
        {
            _navService = navService;
            _postCodesDataService = postCodesDataService;
        }

        public Action AddedNewAddressForCheckOut { get; set; }
        public Action AddedNewAddressForOnlineOrdering { get; set; }

        /// <summary>
        /// Returns the address picked at once, or null when the postcode is unknown or the
        /// customer picks from the popup (the command receives that pick).
        /// </summary>
        public async Task<AddressResult> LookupPostcode(string postcode, Command<AddressResult> selectAddressCommand)
        {
            var response = await _postCodesDataService.GetAddressesByPostCode(postcode);
            var addresses = response?.addresses ?? new List<AddressResult>();
            if (addresses.Count == 1)
            {
                selectAddressCommand?.Execute(addresses[0]);
                return addresses[0];
            }
            if (addresses.Count > 1)
            {
                await _navService.Popup<AddressesListPopupViewModel, AddressPopupParam>(new AddressPopupParam
                {
                    addresses = addresses,
                    ItemSelectCommand = selectAddressCommand
                });
            }
            return null;
        }

        public Task<GeoCoords> GetPostcodeGeoCoords(string postCode)
        {
            return _postCodesDataService.GetPostcodeGeoCoords(postCode);
        }
    }
}
