/*
 * Lets the user pick a POS system. InitCode loads the available systems into PosSystems.
 * OnSelectSystem writes the chosen ID into the injected Globals, the same property
 * SSKBaseViewModel sets from the query string, so later code reading Globals.SystemID sees the
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class SelectSystemViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;

        public SelectSystemViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            this._webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            this._globals = globals;
        }


        public List<PosSystemDto> PosSystems { get; private set; }


        protected override async Task InitCode()
        {
            PosSystems = await _webConfigurationDataService.GetPosSystems();
        }

        /// <summary>
        /// The ID is stored as given, with no check that it is one of PosSystems; PosSystems is
        /// null until InitCode completes.
        /// </summary>
        public void OnSelectSystem(int systemID)
        {
            _globals.SystemID = systemID;
        }
    }
}
