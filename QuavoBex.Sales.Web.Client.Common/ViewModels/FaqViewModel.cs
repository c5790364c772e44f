/*
 * Holds the FAQ list for a listing page. InitCode loads it with IsBusy set around the call, and
 * Delete swaps in the list the service returns after deleting, so nothing is removed locally.
 */
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class FaqViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;

        public List<FaqDto> FaqList { get; set; } 

        public FaqViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            FaqList = await _webConfigurationDataService.GetFaqList();
            IsBusy = false;
        }

        /// <summary>
        /// Deletes Faq Item
        /// </summary>
        public async Task Delete(int id)
        {
            // The returned list replaces FaqList whole, so the view shows the server's state after
            // the delete rather than a locally edited copy.
            FaqList = await _webConfigurationDataService.DeleteFaqItem(id);
        
        }
    }
}
