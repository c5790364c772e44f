/*
 * Loads the list of message templates for the page through the web configuration data service. The
 * service comes from casting the injected IConfigurationDataService, and the cast throws if that
 * object does not implement the web interface. The list starts empty until InitCode replaces it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class MessageTemplateViewModel : BaseViewModel
    {
        IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;
        private readonly Globals _globals;

        public List<MessageTemplates> MessageTemplates { get; set; } = new List<MessageTemplates>();

        public MessageTemplateViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            NavigationManager navigationManager,
            Globals globals
            )
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService) configurationDataService;
            _navigationManager = navigationManager;
            _globals = globals;
        }

        protected override async Task InitCode()
        {
            // Unlike the other view models here, IsBusy is not changed around this load.
            MessageTemplates = await _webConfigurationDataService.GetMessageTemplatesList();
        }

    }
}
