/*
 * Builds the rate-the-app page with behaviour inherited entirely from the information-text page
 * view model, passing the injected services, including the browser service, straight to the base
 * constructor.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class RateAppPageViewModel : InformationTextPageViewModel
    {
        public RateAppPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBrowserService browserService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService, browserService)
        {
        }

       
    }
}
