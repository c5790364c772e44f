/*
 * Loads the retention scheme list for a page through the configuration data service when InitCode
 * runs. A load failure is not rethrown: it clears IsBusy and sets PageExceptionMessage, and
 * RetentionSchemeList stays as it was. That is null unless something else has assigned it, so the
 * page has to check both before rendering.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{

    /// <summary>
    /// Represents the view model of a retension scheme data
    /// </summary>
    public class RentenationSchemeViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;

        public RentenationSchemeViewModel(INavService navService, IDialogService dialogService,
                                  ILoggingApiService loggingApiService,
                                  IConfigurationDataService configurationDataService,
                                  ILocalStorageService localStorageService,
                                  NavigationManager navigationManager)
                                  : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // Throws InvalidCastException if the injected configuration service does not also
            // implement IWebConfigurationDataService.
            this._webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            this._navigationManager = navigationManager;
        }

        // retension scheme list items
        public List<RetentionScheme> RetentionSchemeList { get; set; }

        // page Load exception error message
        public string PageExceptionMessage { get; private set; }

        // retension scheme details binded with form
        [CascadingParameter]
        public RetentionScheme RetentionSchemeDto { get; set; }

        // model change event 
        public event Action OnChange;

        /// <summary>
        /// Loads the retention scheme list
        /// </summary>
        protected override async Task InitCode()
        {
            try
            {
                RetentionSchemeList = await _webConfigurationDataService.GetRetentionSchemeList();
            }
            catch (Exception)
            {
                // Any exception is swallowed here, so the page learns of it only through
                // PageExceptionMessage; IsBusy is forced false so that a busy indicator set
                // elsewhere does not stay on.
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }

        }


    }
}
