using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// A page of customer information: the terms, the privacy policy or the FAQ.
    /// </summary>
    public class InformationTextPageViewModel : BaseViewModel<CustomerInfoItem>
    {
        protected readonly IBrowserService _browserService;

        public InformationTextPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBrowserService browserService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _browserService = browserService;
        }
    }
}
