/*
 * Lists all campaigns for the campaigns page and lets the user delete one or reload the page.
 * InitCode fetches the list. If the fetch throws, the page stays up and shows an error message
 * instead of the list. Delete removes a campaign through the service and then fetches the whole
 * list again, so the page shows the change.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CampaignsViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navService"></param>
        /// <param name="dialogService"></param>
        /// <param name="loggingApiService"></param>
        /// <param name="configurationDataService"></param>
        /// <param name="localStorageService"></param>
        /// <param name="navigationManager"></param>
        public CampaignsViewModel(INavService navService,
                                IDialogService dialogService,
                                ILoggingApiService loggingApiService,
                                IConfigurationDataService configurationDataService,
                                ILocalStorageService localStorageService,
                                NavigationManager navigationManager) :
                        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)

        {
            // The cast throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
        }

        public List<Campaign> Campaigns { get; set; }

        /// <summary>
        /// Set only when InitCode fails. Campaigns then keeps its earlier value, which is null on
        /// first load.
        /// </summary>
        public string PageExceptionMessage { get; private set; }

        /// <summary>
        /// Initialises the page
        /// </summary>
        /// <returns></returns>
        protected override async Task InitCode()
        {
            // Any exception from the fetch is caught below. IsBusy is cleared on both the success
            // and the failure path.
            try
            {
                IsBusy = true;
                Campaigns = await _webConfigurationDataService.Campaigns();
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }
        }

        /// <summary>
        /// Deletes a campaign
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task Delete(int id)
        {
            // Unlike InitCode, this method does not catch failures, so they reach the caller.
            await _webConfigurationDataService.DeleteCampaign(id);
            Campaigns = await _webConfigurationDataService.Campaigns();
        }

        public void Reload()
        {
            // With forceLoad set to true, the browser loads the campaigns page from scratch
            // instead of routing inside the running app, so the page and its data start over.
            _navigationManager.NavigateTo("campaigns", true);
        }
    }
}
