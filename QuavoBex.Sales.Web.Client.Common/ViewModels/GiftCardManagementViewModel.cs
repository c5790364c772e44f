/*
 * Backs a gift card management page. InitCode fills GiftCardListDto from the service, and
 * GetGiftCardDetails loads one card and its voucher into the shared GiftCardDetails object. All
 * three properties start as empty instances, so the view can bind to them before any data arrives.
 * The web data service is injected directly here rather than cast from the configuration service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class GiftCardManagementViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;

        public List<GiftCardListDto> GiftCardListDto { get; set; } = new List<GiftCardListDto>();
        public GiftCard GiftCard { get; set; } = new GiftCard();
        public GiftCardDetailsDto GiftCardDetails { get; set; } = new GiftCardDetailsDto();

        public GiftCardManagementViewModel(INavService navService, 
                                            IDialogService dialogService,
                                            ILoggingApiService loggingApiService, 
                                            IConfigurationDataService configurationDataService, 
                                            ILocalStorageService localStorageService,
                                            IWebConfigurationDataService webConfigurationDataService) 
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService= webConfigurationDataService;
        }

        protected override async Task InitCode()
        {
            GiftCardListDto = await _webConfigurationDataService.GetGiftCards(null, null, true);
        }

        public async Task GetGiftCardDetails(int voucherID, int giftCardID) 
        {
            // The two calls run one after the other and overwrite the parts of the same
            // GiftCardDetails instance, so a later lookup replaces the earlier card and voucher.
            GiftCardDetails.GiftCard = await _webConfigurationDataService.GetGiftCardDetails(giftCardID);
            GiftCardDetails.voucherDetails = await _webConfigurationDataService.GetVoucherDetails(voucherID);
        }
    }
}
