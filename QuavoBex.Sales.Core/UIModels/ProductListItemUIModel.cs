/*
 * A product row for a list, with a wishlist flag that raises change notices, a default tag text,
 * and free-product details. ProductListGroup is a List of these rows that also carries a category
 * name, a menu category ID and a position, so rows can be shown grouped by category.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// Product List item in the gating menu
    /// </summary>
    public class ProductListItemUIModel : BaseUIModel
    {
        public int ItemID { get; set; }

        public string ProductImage { get; set; }

        public string ProductName { get; set; }

        public string ProductPrice { get; set; }

        public string Currency { get; set; }

        private bool _addedToWhishList;
        public bool AddedToWhishList
        {
            get => _addedToWhishList;
            set
            {
                _addedToWhishList = value;
                OnPropertyChanged(nameof(AddedToWhishList));
            }
        }

        public int ProductVariantID { get; set; }

        public bool Unavailable { get; set; }

        /// <summary>
        /// Starts with a fixed tag text, which any caller may replace.
        /// </summary>
        public string ProductTag { get; set; } = "Sold Out";

        public string StatusString { get; set; }

        public string CategoryName { get; set; }

        public string Description { get; set; }

        public string NutritionalInfoShortText { get; set; }

        public int CategoryId { get; set; }

        public int IsThereDescription { get; set; }

        public int NumberOfFreeProducts { get; set; }

        public string FreeProductText { get; set; }

        public bool IsFreeProduct { get; set; }
    }

    public class ProductListGroup : List<ProductListItemUIModel>
    {
        public string CategoryName { get; set; }

        public int MenuCategoryID { set; get; }

        public int Position { get; set; }
        public ProductListGroup() { }
        /// <summary>
        /// Copies the given rows into the group through the List constructor; the parameterless
        /// form starts empty.
        /// </summary>
        public ProductListGroup(IEnumerable<ProductListItemUIModel> productListItem) : base(productListItem)
        {
        }
    }
}
