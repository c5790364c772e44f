/*
 * A product detail view model covering variant and product IDs, price, description, option groups,
 * recommendations, images, allergen and nutrition data, sizes, and free-product details. Selection
 * state lives in the option items of ProductOptions. HasSelectedOptions and SelectedOptions query
 * those items again on every read rather than storing a copy. PriceWithCurrency formats the price
 * in the invariant culture, and AddedToWhishList raises a change notice so bound views refresh.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels
{
    public class ProductDetailsUIModel : BaseUIModel
    {
        public int ProductVariantID { get; set; }

        public int ProductID { get; set; }

        public string PLU { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public string LoyaltyPoints { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// When ProductOptions is null, HasSelectedOptions is false and SelectedOptions is a new
        /// empty list. SelectedOptions always builds a fresh list, so adding or removing entries in
        /// it does not change the options.
        /// </summary>
        public ICollection<ProductOptionsUIModel> ProductOptions { get; set; }

        /// <summary>
        /// Whether the current product has any options that has been chosen by the user.
        /// </summary>
        public bool HasSelectedOptions => ProductOptions?.SelectMany(x=>x.OptionItems)?.Any(x=>x.IsSelected) == true;

        /// <summary>
        /// Gets the selected options.
        /// </summary>
        public List<OptionItemUIModel> SelectedOptions =>
            ProductOptions?.SelectMany(x => x.OptionItems)?.Where(x => x.IsSelected).ToList() ??
            new List<OptionItemUIModel>();

        public string AllergenInfoButtonTitle { get; set; }
        public string NutritionalInfoButtonTitle { get; set; }

        public string RecommendedProductsTitle { get; set; }
        public ICollection<RecommendedProducts> RecommendedProdduct { get; set; }

        public ICollection<string> ImagesURL { get; set; }


        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }

        public string Allergies { get; set; }

        public bool IsAllergen { get; set; }
        public bool IsNutritional { get; set; }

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

        /// <summary>
        /// Puts the symbol before the price with two decimals and a dot separator, whatever the
        /// device culture; for example, symbol £ with 3.5 gives £3.50.
        /// </summary>
        public string PriceWithCurrency { get { return CurrencySymbol + Price.ToString("F", CultureInfo.InvariantCulture); } }


        #region "Rewards"

        public bool EarnedStamps { get; set; }

        #endregion

        public bool Unavailable { get; set; }

        /// <summary>
        /// Starts with a fixed tag text, which differs from the product list item's default.
        /// </summary>
        public string ProductTag { get; set; } = "Coming Soon";

        public string StatusString { get; set; }

        public int MenuCategoryID { get; set; }

        public MenuCategoryType? MenuCategoryType { get; set; }

        public int? MaxPortionPerPerson { get; set; }

        public short? ItemNumber { get; set; }

        public int? PiecesCount { get; set; }

        public bool? IsVegetarian { get; set; }

        public ICollection<P_ProductVariantNutritionalItems> ProductVariantNutritionalItems { get; set; }

        public int? MaximumSameItemsPerOrder { get; set; }

        /// <summary>
        /// Each size is itself a full detail model. The chosen size is recorded by
        /// SelectedSizeProductVariantID and SelectedSizeProductVariantName.
        /// </summary>
        public List<ProductDetailsUIModel> Sizes { get; set; }

        public int SelectedSizeProductVariantID { get; set; }

        public string SelectedSizeProductVariantName { get; set; }

        public string NutritionalInfoShortText { get; set; }

        public int NumberOfFreeProducts { get; set; }

        public string FreeProductText { get; set; }

        public bool IsFreeProduct { get; set; }
    }

    public class RecommendedProducts
    {
        public string Name { get; set; }
        public string ImageURL { get; set; }
        public string Price { get; set; }
        public string NutritionalInfoShortText { get; set; }
    }
}
