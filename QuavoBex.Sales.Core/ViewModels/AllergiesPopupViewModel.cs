/*
 * Records that the allergy notice has been shown as soon as its popup initialises.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The allergy notice shown once before the menu.
    /// </summary>
    public class AllergiesPopupViewModel : BaseViewModel
    {
        public AllergiesPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override Task InitCode()
        {
            // The flag comes from the base view model; nothing is loaded here, so init finishes at
            // once with a completed task.
            AllergyPopupDisplayed = true;
            return Task.CompletedTask;
        }
    }
}
