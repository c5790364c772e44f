using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The checkout: time slot, delivery address, promotion, tip and notes, placing and paying the order.
    /// </summary>
    public class CheckoutPageViewModel : BaseViewModel
    {
        public CheckoutPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
