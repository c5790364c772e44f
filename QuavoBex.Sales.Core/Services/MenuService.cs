/*
 * Loads menu categories, product groups and best sellers for the shop screens from the
 * configuration data service, and opens the product list view. Branch, menu, sales channel and
 * selected category are kept in static fields, so every MenuService instance reads and writes the
 * same values. Later calls depend on earlier ones: GetCategoriesList fills Categories, which
 * SelectCategoryByID reads, and GetProductList fills ProductsList, which SelectCategoryByName
 * reads. GetProductListByCategoryID and GetBestSellerProducts use the BranchID stored by a
 * previous call. Image URLs get a width query appended before they reach the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Services
{
    public class MenuService : IMenuService
    {
        public INavService NavService;
        public IDialogService DialogService;
        public ILoggingApiService LoggingApiService;
        public IConfigurationDataService ConfigurationDataService;
        public ILocalStorageService LocalStorageService;
        /// <summary>
        /// Used only by GetImageWidth, to read the device's retina factor.
        /// </summary>
        private readonly IPhotoService PhotoService;
        public IBagService BagService;
        public Globals Globals;
       

        public MenuService(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals,
            IPhotoService photoService,
            IBagService bagService)
        {
            NavService = navService;
            DialogService = dialogService;
            LoggingApiService = loggingApiService;
            ConfigurationDataService = configurationDataService;
            LocalStorageService = localStorageService;
            Globals = globals;
            PhotoService = photoService;
            this.BagService = bagService;
        }

        /// <summary>
        /// Static, so the value is shared by all instances of this class; the same holds for the
        /// other underscore-prefixed fields below.
        /// </summary>
        private static List<HeaderCategoriesListItemUIModel> _headerCategories;
        public List<HeaderCategoriesListItemUIModel> HeaderCategories
        {
            get => _headerCategories;
            set => _headerCategories = value;
        }

        private static int _branchID;
        public int BranchID
        {
            get => _branchID;
            set => _branchID = value;
        }


        /// <summary>
        /// Starts nonzero, so SalesChannelCheck navigates back only after some caller sets
        /// SalesChannelID to 0.
        /// </summary>
        private static int _salesChannelID = 89;

        public int SalesChannelID
        {
            get => _salesChannelID;
            set => _salesChannelID = value;
        }


        public List<ProductListGroup> ProductsList { get; set; }
        public List<MenuCategory> CategoriesList { get; set; }
        public ObservableCollection<ShopCategoriesListItemUIModel> Categories { get; set; }
        public List<ProductListItemUIModel> ProductListByCat { get; set; }
        public List<BestSellerProductsUIModel> BestSellerProductsList { get; set; }


        private static int _menuID;
        public int MenuID
        {
            get => _menuID;
            set => _menuID = value;
        }

        private static int _selectedCategoryID;
        public int SelectedCategoryID
        {
            get => _selectedCategoryID;
            set => _selectedCategoryID = value;
        }

        private static string _selectedCategoryName;

        public string SelectedCategoryName
        {
            get => _selectedCategoryName;
            set => _selectedCategoryName = value;
        }


        /// <summary>
        /// Reads the branch from local storage and caches it in the static BranchID. It then asks
        /// for the menu of the current sales channel and branch, and writes the result back to
        /// local storage under MenuID before returning it.
        /// </summary>
        public async Task<int> GetMenuIdByActiveTime()
        {
            BranchID = await LocalStorageService.GetData<int>(DataName.BranchID);
            var currMenuId = await ConfigurationDataService.GetMenuID(SalesChannelID, BranchID);
            await LocalStorageService.SetData(DataName.MenuID, currMenuId);
            return currMenuId;
        }

        /// <summary>
        /// Product list images are requested at 192 units scaled by the first item of the retina
        /// factor; a factor of 2 gives 384 and a factor of 1.5 gives 288.
        /// </summary>
        public double GetImageWidth()
        {
            var retinaFactor = PhotoService.GetRetinaFactor().Item1;
            var productListImageWidth = 192;
            return productListImageWidth * retinaFactor;
        }

        /// <summary>
        /// Fixed width used for category images and for products loaded by category, with no retina
        /// scaling.
        /// </summary>
        public double GetWebImageWidth()
        {
           return 305;
        }

        /// <summary>
        /// When the menu ID is below zero, the previous Categories value is returned unchanged,
        /// which is null if no earlier call got a menu.
        /// </summary>
        public async Task<ObservableCollection<ShopCategoriesListItemUIModel>> GetCategoriesList()
        {
            await SalesChannelCheck();

            MenuID = await GetMenuIdByActiveTime();

            if (MenuID > -1)
            {
                var menuCategories = await ConfigurationDataService.GetMenuCategories(MenuID, BranchID);

                // With exactly one category the product list opens at once, yet Categories is
                // still rebuilt below and returned.
                if (menuCategories.Count == 1)
                    await NavigateCategoryToProductList(menuCategories);


                // A category without images yields a null path, and concatenating null gives just
                // the query, so ItemBgIMage becomes "?w=305".
                Categories = new ObservableCollection<ShopCategoriesListItemUIModel>(
                    menuCategories.Select(c => new ShopCategoriesListItemUIModel()
                    {
                        ItemID = c.MenuCategoryID,
                        ItemBtnMainText = c.Name,
                        ItemBgIMage = c.Images.FirstOrDefault()?.FilePath + "?w=" + GetWebImageWidth(),
                    }).ToList());
            }
            return Categories;
        }


        /// <summary>
        /// Expects at least one category and uses only the first, sending it as the single active
        /// header item; RemoveLastView runs only after the navigation has completed.
        /// </summary>
        public async Task NavigateCategoryToProductList(List<MenuCategory> categories)
        {
            var headerCategoriesItems = new List<HeaderCategoriesListItemUIModel>();

            headerCategoriesItems.Add(new HeaderCategoriesListItemUIModel()
            {
                ItemID = categories[0].MenuCategoryID,
                CategoryName = categories[0].Name,
                IsActive = true
            });

            await NavService.NavigateTo<ProductListViewModel, List<HeaderCategoriesListItemUIModel>>(headerCategoriesItems, true);
            await NavService.RemoveLastView();
        }


        /// <summary>
        /// A sales channel of 0 makes three GoBack calls in a row; any other value, including the
        /// default, does nothing.
        /// </summary>
        public async Task SalesChannelCheck()
        {
            if (SalesChannelID == 0)
            {
                await NavService.GoBack();
                await NavService.GoBack();
                await NavService.GoBack();
            }
        }
        public async Task<List<ProductListGroup>> GetProductList()
        {

            await SalesChannelCheck();

            BranchID = await LocalStorageService.GetData<int>(DataName.BranchID);
            var customerID = await LocalStorageService.GetData<int>(DataName.CustomerID);
            var productsList = await ConfigurationDataService.GetProductListGroups(BranchID, SalesChannelID, customerID);

            // Each group takes the category name of its products; since every product overwrites
            // it, the last product's name wins, and an empty group keeps its previous name.
            foreach (var productGroup in productsList)
            {
                foreach (var product in productGroup)
                {
                    productGroup.CategoryName = product.CategoryName;
                    // Appends the retina-scaled width to each image URL, for example "?w=384" for
                    // a factor of 2.
                    product.ProductImage += string.Format("?w={0}", GetImageWidth());
                }
            }

            // Cached so that SelectCategoryByName can check category names against it.
            ProductsList = productsList;
            return ProductsList;
        }

        /// <summary>
        /// Requires Categories from GetCategoriesList. OrderByDescending on the flag puts the
        /// chosen category first, since true sorts above false, and the sort is stable, so the
        /// others keep their menu order: for IDs 3, 7, 9 and a choice of 7 the header reads 7, 3,
        /// 9. An ID not in the list leaves every item inactive.
        /// </summary>
        public async Task SelectCategoryByID(int menuCategoryID)
        {
            var headerCategoriesItems = Categories.Select(c => new HeaderCategoriesListItemUIModel()
            {
                ItemID = c.ItemID,
                CategoryName = c.ItemBtnMainText,
                IsActive = c.ItemID == menuCategoryID
            })
            .OrderByDescending(o => o.IsActive)
            .ToList();

            await NavService.NavigateTo<ProductListViewModel, List<HeaderCategoriesListItemUIModel>>(headerCategoriesItems, true);
        }

        /// <summary>
        /// Changes the passed header items in place. When ProductsList has a group with the given
        /// name, that item becomes the only active one and the name is returned. Otherwise the
        /// flags stay as they are and the first active item's name is returned, which throws
        /// InvalidOperationException if none is active.
        /// </summary>
        public async Task<string> SelectCategoryByName(string categoryName, List<HeaderCategoriesListItemUIModel> productsCategories)
        {
            string tempCatTitle = "";

            if (ProductsList.Any(m => m.CategoryName == categoryName))
            {

                productsCategories.ForEach(cat => { cat.IsActive = cat.CategoryName == categoryName; });
                tempCatTitle = categoryName;
            }
            else
            {
                tempCatTitle = productsCategories.First(c => c.IsActive).CategoryName;
            }
            return tempCatTitle;
        }

        /// <summary>
        /// Relies on SelectedCategoryID set by the caller and on BranchID stored by an earlier
        /// GetMenuIdByActiveTime or GetProductList call; images get the fixed web width, not the
        /// retina-scaled one.
        /// </summary>
        public async Task<List<ProductListItemUIModel>> GetProductListByCategoryID()
        {
            await SalesChannelCheck();

            var products = await ConfigurationDataService.GetProducts(SelectedCategoryID, BranchID, SalesChannelID);
            foreach (var p in products)
            {
                p.ProductImage = p.ProductImage + string.Format("?w={0}", GetWebImageWidth());

            }
            ProductListByCat = products;
            return ProductListByCat;
        }

        /// <summary>
        /// Unlike the other loaders, skips SalesChannelCheck and uses the cached BranchID and
        /// SalesChannelID as they stand.
        /// </summary>
        public async Task<List<BestSellerProductsUIModel>> GetBestSellerProducts()
        {
            BestSellerProductsList = await ConfigurationDataService.GetBestSellerProducts(BranchID, SalesChannelID);

            return BestSellerProductsList;
        }
    }
}
