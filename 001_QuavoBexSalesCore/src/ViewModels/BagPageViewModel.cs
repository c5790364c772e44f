using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The basket: its lines, quantities and totals, and going on to the checkout.
    /// </summary>
    public class BagPageViewModel : BaseViewModel
    {
        public BagPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
