/*
 * Loads the customers tied to one campaign for display, using the campaign id passed to InitCode.
 * The list comes straight from the configuration service, and IsBusy is set around the call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CampainCustomersViewModel : BaseViewModel<int>
    {
        private IWebConfigurationDataService _webConfigurationDataService;

        public CampainCustomersViewModel(INavService navService,
                                IDialogService dialogService,
                                ILoggingApiService loggingApiService,
                                IConfigurationDataService configurationDataService,
                                ILocalStorageService localStorageService) :
                        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
        }

        public List<DefaultCustomerDto> Customers { get; set; }

        /// <summary>
        /// Gets campaign customer based on id  
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected override async Task InitCode(int id)
        {
            // IsBusy is true while the fetch runs and is cleared only after it returns.
            this.IsBusy = true;
            Customers = await _webConfigurationDataService.GetCampaignCustomer(id);
            this.IsBusy = false;
        }
    }
}
