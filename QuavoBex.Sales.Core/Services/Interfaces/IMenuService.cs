/*
 * Declares menu browsing state and queries: settable IDs for the menu, branch, sales channel and
 * selected category, together with the stored product, category and best-seller lists. Async
 * loaders return those same list types.
 */
using QuavoBex.Sales.Core.UIModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface IMenuService
    {
        int MenuID { get; set; }
        int BranchID { get; set; }
        int SalesChannelID { get; set; }
        int SelectedCategoryID { get; set; }
        string SelectedCategoryName { get; set; }
        List<ProductListItemUIModel> ProductListByCat { get; set; }
        List<HeaderCategoriesListItemUIModel> HeaderCategories { get; set; }
        ObservableCollection<ShopCategoriesListItemUIModel> Categories { get; set; }
        List<ProductListGroup> ProductsList { get; set; }
        Task<List<ProductListGroup>> GetProductList();
        Task<ObservableCollection<ShopCategoriesListItemUIModel>> GetCategoriesList();
        List<BestSellerProductsUIModel> BestSellerProductsList { get; set; }
        Task SelectCategoryByID(int menuCategoryID);
        /// <summary>
        /// Takes a category name plus the header category list to search in, and yields a string.
        /// </summary>
        Task<string> SelectCategoryByName(string categoryName, List<HeaderCategoriesListItemUIModel> productsCategories);
        Task<int> GetMenuIdByActiveTime();
        /// <summary>
        /// Unlike SelectCategoryByID, this method takes no category argument at all.
        /// </summary>
        Task<List<ProductListItemUIModel>> GetProductListByCategoryID();
        Task<List<BestSellerProductsUIModel>> GetBestSellerProducts();
    }
}
