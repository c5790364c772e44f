/*
 * Loads what the categories page shows: text resources with fallbacks, categories and best
 * sellers, and the current bag. Cached lists on the menu and bag services are used when present,
 * and fetching happens only when they are empty. The quantity commands read the bag from local
 * storage, change it, and save it back through the bag service. The header text, button text and
 * item count live in static fields, so every instance shares them.
 */
namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using QuavoBex.Sales.Core.Classes;
    using QuavoBex.Sales.Core.Models;
    using QuavoBex.Sales.Core.Services.Interfaces;
    using QuavoBex.Sales.Core.UIEnums;
    using QuavoBex.Sales.Core.UIModels;
    using Globals = Core.Classes.Globals;
    using ILoggingApiService = Core.ServiceInterfaces.ILoggingApiService;

    public class SSKCategoriesViewModel : SSKBaseViewModel
    {
        public IMenuService _menuService;

        public SSKCategoriesViewModel(Services.IWebNavigationService webNavService, Core.ServiceInterfaces.IDialogService dialogService, ILoggingApiService loggingApiService, Core.ServiceInterfaces.IConfigurationDataService configurationDataService, Core.ServiceInterfaces.ILocalStorageService localStorageService, IMenuService menuService, IBagService bagService, Microsoft.AspNetCore.Components.NavigationManager navigationManager, Globals globals) : base(webNavService, dialogService, loggingApiService, configurationDataService, localStorageService, menuService, bagService, navigationManager, globals)
        {
            _menuService = menuService;
        }

        public ObservableCollection<ShopCategoriesListItemUIModel> ShopCategories { get; set; } = new ObservableCollection<ShopCategoriesListItemUIModel>();
        public List<BestSellerProductsUIModel> bestSeller { get; set; } = new List<BestSellerProductsUIModel>();

        public BagUIModel Bag { get; private set; } = new BagUIModel();

        protected override async Task InitCode()
        {
            // Because the backing field is static, once any instance has set this text, later
            // instances skip the lookup.
            if (string.IsNullOrEmpty(BestSellerHeaderName))
            {
                // The fallback applies when either the resource or its Value is null.
                BestSellerHeaderName = (await _configurationDataService.GetTextResource(TextResourceKeys.BestSeller))?.Value ?? "Best Sellers";
            }

            if (string.IsNullOrEmpty(AddToBagbtnText))
            {
                AddToBagbtnText = (await _configurationDataService.GetTextResource(TextResourceKeys.AddToBag))?.Value ?? "ADD";
            }

            ShopCategories = _menuService.Categories;
            if (ShopCategories == null || ShopCategories.Count == 0)
            {
                // A freshly fetched list is kept only on this view model and is not written back
                // to _menuService.Categories.
                ShopCategories = await _menuService.GetCategoriesList();
            }

            bestSeller = _menuService.BestSellerProductsList;
            if (bestSeller == null || bestSeller?.Count == 0)
            {
                bestSeller = await _menuService.GetBestSellerProducts();
            }

            // Guarantees that Bag and its BagOrderItems are non-null for the view, even when the
            // bag service has none.
            Bag = _bagService.Bag ?? new BagUIModel();
            Bag.BagOrderItems = Bag.BagOrderItems ?? new ObservableCollection<BagOrderItemUIModel>();
            // The static field is reset directly, bypassing the setter, so no ItemCount change
            // notification is raised.
            itemCount = 0;
        }
        #region Properties

        private static string bestSellerHeaderName;
        public string BestSellerHeaderName
        {
            get => bestSellerHeaderName;
            set
            {
                bestSellerHeaderName = value;
                OnPropertyChanged("BestSellerHeaderName");
            }
        }
        private static string addToBagbtnText;
        public string AddToBagbtnText
        {
            get => addToBagbtnText;
            set
            {
                addToBagbtnText = value;
                OnPropertyChanged("AddToBagbtnText");
            }
        }
        /// <summary>
        /// This is one static count shared by all instances and all products, not a per-product
        /// quantity.
        /// </summary>
        private static int itemCount;
        public int ItemCount
        {
            get => itemCount;
            set
            {
                itemCount = value;
                OnPropertyChanged("ItemCount");
            }
        }

        #endregion
        #region Commands
        private Command _addToCartClicked;
        /// <summary>
        /// The command is built on first access and reused afterwards. Its argument is the product
        /// variant ID.
        /// </summary>
        public Command AddToCartClicked => _addToCartClicked ?? (_addToCartClicked = new Command<int>(
                                          async (int prodVariant) => await ExecuteAddToCartClickedCommand(prodVariant))
          );

        private Command _increaseQuantity;
        public Command IncreaseQuantity => _increaseQuantity ?? (_increaseQuantity = new Command<int>(
                                          async (int prodVariant) => await IncreaseQuantityCommand(prodVariant))
          );

        private Command _decreaseQuantity;
        public Command DecreaseQuantity => _decreaseQuantity ?? (_decreaseQuantity = new Command<int>(
                                          async (int prodVariant) => await DecreaseQuantityCommand(prodVariant))
          );

        /// <summary>
        /// Only best sellers without options are added, with quantity 1 and the price parsed from
        /// text. For products with options nothing happens.
        /// </summary>
        private async Task ExecuteAddToCartClickedCommand(int prodVariant)
        {
            var best = bestSeller.FirstOrDefault(s => s.ProductVariantID == prodVariant);
            if (!best.HasOptions)
            {
                await _bagService.AddToBag(best.ProductVariantID, best.ProductName, decimal.Parse(best.ProductPrice),
                1, best.ProductImage, best.Currency, "", best.Plu, null, best.MenuCategoryID, true);
                // The count is set to 1 rather than incremented.
                ItemCount = 1;
                return;
            }
        }
        /// <summary>
        /// Works on the bag copy read from local storage, not on the bag service's in-memory Bag.
        /// </summary>
        public async Task IncreaseQuantityCommand(int prodVariant)
        {
            Bag = await _localStorageService.GetData<BagUIModel>(Core.ServiceInterfaces.DataName.Bag); ;
            // An empty stored bag takes the add path, which sets ItemCount itself, then is read
            // again so the update below saves the bag that already holds the new item.
            if (Bag?.BagItemCount == 0)
            {
                await ExecuteAddToCartClickedCommand(prodVariant);
                Bag = await _localStorageService.GetData<BagUIModel>(Core.ServiceInterfaces.DataName.Bag); ;
            }
            else
            {
                // Adds one to the first bag line with this variant, so a quantity of 2 becomes 3,
                // and ItemCount goes up by one.
                Bag.BagOrderItems.FirstOrDefault(b => b.ProductVariantID == prodVariant).ProductQuantity = Bag.BagOrderItems.FirstOrDefault(b => b.ProductVariantID == prodVariant).ProductQuantity + 1;
                ItemCount++;
            }
            // The bag is saved in both branches.
            await _bagService.UpdateBagLocalStorage(Bag);
        }
        /// <summary>
        /// A quantity above 1 drops by one (3 becomes 2). Otherwise the line is removed and
        /// ItemCount is reset to 0.
        /// </summary>
        public async Task DecreaseQuantityCommand(int prodVariant)
        {
            Bag = await _localStorageService.GetData<BagUIModel>(Core.ServiceInterfaces.DataName.Bag);
            var item = Bag.BagOrderItems.FirstOrDefault(b => b.ProductVariantID == prodVariant);
            if (item.ProductQuantity > 1)
            {
                Bag.BagOrderItems.FirstOrDefault(b => b.ProductVariantID == prodVariant).ProductQuantity--;
                ItemCount--;
            }
            else
            {
                // At quantity 1 or less, the line is removed rather than left at zero.
                Bag.BagOrderItems.Remove(item);
                ItemCount = 0;
            }
            await _bagService.UpdateBagLocalStorage(Bag);
        }
        #endregion
    }
}
