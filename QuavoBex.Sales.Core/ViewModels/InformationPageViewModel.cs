/*
 * Lists the customer information pages. It adds nothing to BaseViewModel, so Init runs the base's
 * empty start-up steps and the page has only the shared services and the busy flag.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The list of customer information pages.
    /// </summary>
    public class InformationPageViewModel : BaseViewModel
    {
        public InformationPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
