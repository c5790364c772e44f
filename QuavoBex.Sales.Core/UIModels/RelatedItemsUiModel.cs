/*
 * Holds up to two related-product entries for display, with one visibility flag per entry that a
 * view can bind to.
 */
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels {
    public class RelatedItemsUiModel {
        public RelatedItemsInnerUiModel FirstItemDataModel { get; set; }
        public RelatedItemsInnerUiModel SecondItemDataModel { get; set; }

        /// <summary>
        /// Reads false when the entry is null instead of throwing; otherwise the entry's own
        /// IsVisible decides.
        /// </summary>
        public bool IsFirstItemDataModelVisible => this.FirstItemDataModel != null && this.FirstItemDataModel.IsVisible;
        public bool IsSecondItemDataModelVisible => this.SecondItemDataModel != null && this.SecondItemDataModel.IsVisible;
    }

    public class RelatedItemsInnerUiModel {

        public int ItemId { get; set; }
        public string ProductImage { get; set; }
        public string ProductName { get; set; }
        public string ProductPrice { get; set; }
        public string Currency { get; set; }
        public int ProductVariantId { get; set; }
        public QuantityCtrlUiModel QuantityModel { get; set; }
        public bool EarnStamps { get; set; }
        public string Plu { get; set; }
        public bool IsVisible { get; set; }
        public int MenuCategoryID { get; set; }
        public bool RelatedItemHasOptions { get; set; }
        /// <summary>
        /// Starts false, so a new entry counts as not yet added until something sets it.
        /// </summary>
        public bool RelatedItemIsAddedToBag { get; set; } = false;
        /// <summary>
        /// Null means no index is held; as a byte it can only hold 0 to 255.
        /// </summary>
        public byte? bagIndex { get; set; }
        public string NutritionalInfoShortText { get; set; }
        /// <summary>
        /// Holds this default label unless a caller replaces it.
        /// </summary>
        public string ButtonText { get; set; } = "Add to bag";
        public ProductVariant productVariant { get; set; }

    }

}
