/*
 * Lists the loyalty schemes for the current system and lets the page archive one. InitCode
 * replaces the list with the server's copy. Archive asks the server first and only changes local
 * state based on its boolean answer. A failure shows a red alert through ShowAlert, AlertContent
 * and AlertClass instead of reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class LoyaltySchemeViewModel : BaseViewModel
    {
        IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
       
       /// <summary>
       /// Starts as an empty list, so the page can render before InitCode replaces it.
       /// </summary>
       public List<LoyaltyScheme> loyaltySchemes { get; set; } = new List<LoyaltyScheme>();

        public LoyaltySchemeViewModel(INavService navService, 
           IDialogService dialogService,
           ILoggingApiService loggingApiService,
           IConfigurationDataService configurationDataService,
           ILocalStorageService localStorageService,
           Globals globals
           )
           : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService) configurationDataService;
            _localStorageService = localStorageService;
            _globals = globals;
        }

        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }


        protected override async Task InitCode()
        {
            IsBusy = true;
            // Replaces the whole list, and any local archive flags are overwritten by the server's
            // copy.
            loyaltySchemes = await _webConfigurationDataService.GetLoyaltySchemes();
            IsBusy = false;
        }


        public async Task Archive(int schemeID)
        {
            var result = await _webConfigurationDataService.ArchiveLoyaltyScheme(schemeID);

            if (result)
            {
                // Select runs only for its side effect of marking every scheme with this ID
                // archived, and ToList forces it to run. The result is discarded.
                loyaltySchemes.Where(l => l.LoyaltySchemeID == schemeID).Select(w =>
                {
                    w.IsArchived = true;

                    return true;
                }).ToList();
            }
            else
            {
                // The alert fields stay set after a later success, because nothing here clears
                // them.
                AlertContent = "Oops! Something went wrong.";
                ShowAlert = true;
                AlertClass = "alert-danger";
            }
        }

    }
}
