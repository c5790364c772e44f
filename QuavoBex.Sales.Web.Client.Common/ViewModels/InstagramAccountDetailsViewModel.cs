/*
 * Holds Instagram account details for a form and posts them. The constructor creates the details
 * with the current SystemID and empty token and user ID and binds the EditContext to that object,
 * so the form is ready before InitCode, which does nothing. Save posts the object, stores what the
 * service returns and navigates to the Instagram posts page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class InstagramAccountDetailsViewModel : BaseViewModel
    {
        private Globals _globals;
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;

        public EditContext EditContext { get; private set; }

        public InstagramAccountDetailsViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, NavigationManager navigationManager) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            // Same cast as in the other view models; the constructor throws InvalidCastException
            // if the service does not implement the web interface.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
            InstagramAccountDetails = new InstagramAccountDetails() { SystemID = _globals.SystemID, LongLivedToken = "", InstagramUserID = "" };

            EditContext = new EditContext(InstagramAccountDetails);
        }

        public InstagramAccountDetails InstagramAccountDetails { get; set; }

        protected override async Task InitCode() {
            
        }

        /// <summary>
        /// Saves data
        /// </summary>
        public async Task Save() {
            // The service's response replaces InstagramAccountDetails before the page is left.
            InstagramAccountDetails = await _webConfigurationDataService.PostInstagramAccountDetails(InstagramAccountDetails);

            // replace: false adds a browser history entry, so Back returns to this form.
            _navigationManager.NavigateTo($"instagram-posts", replace: false);
        }
    }
}
