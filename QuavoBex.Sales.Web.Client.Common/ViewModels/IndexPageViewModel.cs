/*
 * Supplies the start screen's texts and the move to the sales channel page. InitCode reads three
 * text resources and falls back to fixed English text when a resource or its Value is null. The
 * welcome and button texts are kept in static fields behind properties that raise
 * OnPropertyChanged, while the restaurant name is set through a property from the base class.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class IndexPageViewModel : SSKBaseViewModel
    {
        public IndexPageViewModel(IWebNavigationService webNavService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IMenuService menuService, IBagService bagService, NavigationManager navigationManager, Globals globals) : base(webNavService, dialogService, loggingApiService, configurationDataService, localStorageService, menuService, bagService, navigationManager, globals)
        {
        }

        /// <summary>
        /// Static, so these values are shared by every instance of this view model and outlive any
        /// one of them.
        /// </summary>
        private static string sskWelcomeMsg;
        private static string sskHomePageBtnText;

        protected override async Task InitCode()
        {
            // The ?. and ?? give "Welcome to" when the lookup returns null or a resource with a
            // null Value; ?? replaces only null, so an empty Value is kept.
            SSKWelcomeMsg = (await _configurationDataService.GetTextResource(Core.UIEnums.TextResourceKeys.SSKWelMsg))?.Value ?? "Welcome to";

            SSKResturantName = (await _configurationDataService.GetTextResource(Core.UIEnums.TextResourceKeys.SSKResturantName))?.Value ?? "our store";
            SSKHomePageBtnText = (await _configurationDataService.GetTextResource(Core.UIEnums.TextResourceKeys.SSKHomePageBtnText))?.Value ?? "TOUCH SCREEN TO GET STARTED";
        }

        public string SSKWelcomeMsg
        {
            get
            {
                return sskWelcomeMsg;
            }
            set
            {
                sskWelcomeMsg = value;
                // Raises the change notice on every set, even when the value is the same.
                OnPropertyChanged(nameof(SSKWelcomeMsg));
            }
        }
        public string SSKHomePageBtnText
        {
            get
            {
                return sskHomePageBtnText;
            }
            set
            {
                sskHomePageBtnText = value;
                OnPropertyChanged(nameof(SSKHomePageBtnText));
            }
        }

        /// <summary>
        /// Moves to the sales channel select page through the navigation service.
        /// </summary>
        public async Task GetStart()
        {
            //Navigate To Sales Channel Select Page
           await  _navService.NavigateTo<SSKSalesChannelViewModel>(true);
        }
    }
}
