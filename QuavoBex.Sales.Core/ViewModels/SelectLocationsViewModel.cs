/*
 * Reuses the shared locations page logic for the sales flow. Every dependency is handed straight
 * to the LocationsViewModel base. The constructor only sets the base's _isInSalesProcess flag and
 * makes the back arrow visible.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// View Model for Locations page in [Sales] process
    /// </summary>
    public class SelectLocationsViewModel : LocationsViewModel
    {
        public SelectLocationsViewModel(INavService navService, IDialogService dialogService, IBrowserService browserService, ILoggingApiService loggingApiService, IPostcodeLookupService postcodeLookupService,
                                        IConfigurationDataService configurationDataService, ILocalStorageService localStorageService,IEnvironmentInfoService environmentInfoService, ILocationService locationService, IBagService bagService,IAccountService accountService, 
                                        IEnvironmentInfoService infoService, ISalesChannelService salesChannelService)
                : base(navService, dialogService, browserService, loggingApiService, postcodeLookupService, configurationDataService, localStorageService,environmentInfoService, locationService, bagService, accountService, infoService, salesChannelService)
        {
            // This is set after the base constructor has run, so the flag is already true when the
            // page is first used.
            _isInSalesProcess = true;
            BackArrowVisible = true;
        }
    }
}
