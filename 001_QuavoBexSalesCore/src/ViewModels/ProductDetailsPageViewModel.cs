using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// One menu item: its options, extras and quantity, and adding it to the basket.
    /// </summary>
    public class ProductDetailsPageViewModel : BaseViewModel<int>
    {
        public ProductDetailsPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
