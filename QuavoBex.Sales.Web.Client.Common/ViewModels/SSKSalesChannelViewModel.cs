/*
 * Builds the sales-channel choice screen. It loads the question text, with a fallback, and the
 * home list items for the country ID in the query string, ordered by Position. Choosing a channel
 * stores it on the menu service and asks for the menu active at this time. When one exists, the
 * view model caches that menu's categories on the menu service and navigates to the categories
 * page.
 */
namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using QuavoBex.Sales.Core.Classes;
    using QuavoBex.Sales.Core.Services.Interfaces;
    using QuavoBex.Sales.Core.UIEnums;
    using QuavoBex.Sales.Core.UIModels;
    using Globals = Core.Classes.Globals;
    using ILoggingApiService = Core.ServiceInterfaces.ILoggingApiService;

    public class SSKSalesChannelViewModel : SSKBaseViewModel
    {
        public IMenuService _menuService;

        public SSKSalesChannelViewModel(Services.IWebNavigationService webNavService, Core.ServiceInterfaces.IDialogService dialogService, ILoggingApiService loggingApiService, Core.ServiceInterfaces.IConfigurationDataService configurationDataService, Core.ServiceInterfaces.ILocalStorageService localStorageService, IMenuService menuService, IBagService bagService, Microsoft.AspNetCore.Components.NavigationManager navigationManager, Globals globals) : base(webNavService, dialogService, loggingApiService, configurationDataService, localStorageService, menuService, bagService, navigationManager, globals)
        {
            _menuService = menuService;
        }

        protected override async Task InitCode()
        {
            SalesChannelQuestion = (await _configurationDataService.GetTextResource(TextResourceKeys.WouldLikeTo))?.Value ?? "I WOULD LIKE TO";

            // If the query value is missing or not a number, TryParse leaves countryID at 0, and
            // that 0 is still passed on.
            int.TryParse(_webNavService.QueryUri("countryID"), out int countryID);
            var homeListItems = await _configurationDataService.HomeListItems(countryID,true);
            // OrderBy is stable, so items with the same Position keep the order in which they were
            // returned.
            SalesChannelList = homeListItems.OrderBy(x => x.Position).ToList();
        }
        #region Properties

        private string _salesChannelQuestion;
        private List<HomeListItemUIModel> salesChannelsList = new List<HomeListItemUIModel>();
        public List<HomeListItemUIModel> SalesChannelList
        {
            get => salesChannelsList;
            set
            {
                salesChannelsList = value;
                OnPropertyChanged("SalesChannelList");
            }
        }

        public string SalesChannelQuestion
        {
            get => _salesChannelQuestion;
            set
            {
                _salesChannelQuestion = value;
                OnPropertyChanged("SalesChannelQuestion");
            }
        }
        #endregion

        /// <summary>
        /// A menu ID of 0 or less means no menu: nothing more is stored and no navigation happens,
        /// but SalesChannelID stays set.
        /// </summary>
        public async Task SalesChannelSelected(int salesChannelId)
        {
            _menuService.SalesChannelID = salesChannelId;
            var menuId = await _menuService.GetMenuIdByActiveTime();
            if (menuId > 0)
            {
                _menuService.MenuID = menuId;
                // Categories are cached before navigating, so SSKCategoriesViewModel.InitCode
                // finds a filled list and can skip its own fetch.
                _menuService.Categories = await _menuService.GetCategoriesList();
                await _navService.NavigateTo<SSKCategoriesViewModel>(true);
            }
        }
    }
}
