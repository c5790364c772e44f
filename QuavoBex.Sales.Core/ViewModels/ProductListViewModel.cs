/*
 * Builds the menu page when it initialises. Once the base class's basic-data check passes, it
 * tells the menu service which stored sales channel to use, then fetches the categories and the
 * products grouped by category. The channel has to be set on the service before the two fetches,
 * because neither of them takes a channel argument.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The menu: its categories and their products.
    /// </summary>
    public class ProductListViewModel : BaseViewModel<List<HeaderCategoriesListItemUIModel>>
    {
        private readonly IMenuService _menuService;

        public ProductListViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IMenuService menuService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _menuService = menuService;
        }

        /// <summary>
        /// Loads the categories and the products, grouped by category, of the stored branch's menu
        /// for the stored sales channel.
        /// </summary>
        protected override async Task InitCode()
        {
            IsBusy = true;
            // When InvalidBasicDataLeavePage returns true, nothing below runs and nothing is
            // loaded.
            if (await InvalidBasicDataLeavePage())
                return;

            // Set on the shared menu service, so the fetches that follow use this channel.
            _menuService.SalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
            var categories = await _menuService.GetCategoriesList();
            // Only each category's ItemID and main button text are kept. A null result gives null
            // Categories, not an empty list.
            Categories = categories?.Select(c => new HeaderCategoriesListItemUIModel { ItemID = c.ItemID, CategoryName = c.ItemBtnMainText }).ToList();
            Products = await _menuService.GetProductList();
            IsBusy = false;
        }

        private List<HeaderCategoriesListItemUIModel> _categories;
        /// <summary>
        /// Setters are private and notify, so only InitCode changes what the view shows.
        /// </summary>
        public List<HeaderCategoriesListItemUIModel> Categories
        {
            get => _categories;
            private set
            {
                _categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }

        private List<ProductListGroup> _products;
        public List<ProductListGroup> Products
        {
            get => _products;
            private set
            {
                _products = value;
                OnPropertyChanged(nameof(Products));
            }
        }
    }
}
