/*
 * Extends the product list item with a menu category ID, a PLU, a flag for whether options exist,
 * and the text for its bag button.
 */
using Newtonsoft.Json;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels
{
    public class BestSellerProductsUIModel : ProductListItemUIModel
    {
        public int MenuCategoryID { get; set; }
        public string Plu { get; set; }
        public bool HasOptions { get; set; }

        public string BagbtnText { get; set; }
    }
}
