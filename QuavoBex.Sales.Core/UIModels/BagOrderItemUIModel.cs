/*
 * Holds one line item of an order bag for display and binding: product identity, unit price,
 * quantity limits, selected options, category and discount data. The price, VAT, quantity and
 * quantity-limit setters call OnPropertyChanged, while the remaining properties are plain
 * auto-properties. ProductTotal is not stored but worked out on each read from price, quantity,
 * free-item count, option subtotals and VAT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels
{
    public class BagOrderItemUIModel : BaseUIModel
    {
        decimal _productPrice;
        decimal _vatAmount;
        double _productQuantityMax;
        double _productQuantityMin;
        int _productQuantity;
        public BagOrderItemUIModel()
        {
        }

        public bool IsPriceVisible { get; set; } = true;
        public bool IsOptionsVisible { get; set; } = true;

        public int? ProductVariantID { get; set; }
        public string Plu { get; set; }
        public string ProductTitle { get; set; }
        public string ProductCurrencySymbol { get; set; }
        public string ProductCurrencyCode { get; set; }
        public decimal ProductPrice
        {
            get
            {
                // Hot and cold all-you-can-eat items always report zero, but the stored price is
                // kept and returns if the category changes; a null category compares unequal, so
                // the stored price is returned.
                if (MenuCategoryType == Models.MenuCategoryType.AllYouCanEatHot ||
                    MenuCategoryType == Models.MenuCategoryType.AllYouCanEatCold)
                    return decimal.Zero;


                return _productPrice;
            }
            set
            {
                _productPrice = value;
                OnPropertyChanged(nameof(ProductPrice));
            }
        }
        public decimal ProductTotal
        {
            get
            {
                // Free items waive only the base price: price 4.00, quantity 3, one free gives
                // 4.00 × 2 = 8.00.
                var discountedPrice = ProductPrice * (ProductQuantity - NumberOfFreeProducts);

                // Options are charged on every unit, free ones included, and a null list counts as
                // zero: subtotals 0.50 + 0.25 over quantity 3 give 2.25, so with the example above
                // and VAT 1.00 the total is 11.25.
                var optionsPriceTotal =
                    (ProductOptions?.Sum(c => c.Subtotal) ?? decimal.Zero) * ProductQuantity;

                var totalPrice = discountedPrice + optionsPriceTotal;

                return totalPrice + VatAmount;
            }
            // The assigned value is ignored; setting it only raises a change notification for the
            // computed total.
            set { OnPropertyChanged(nameof(ProductTotal)); }
        }
        /// <summary>
        /// Added once to ProductTotal, not multiplied by quantity.
        /// </summary>
        public decimal VatAmount 
        { 
            get
            {
                return _vatAmount;
            }
            set
            {
                _vatAmount = value;
                OnPropertyChanged(nameof(VatAmount));
            }
        }
        public string ProductImage { get; set; }
        public List<OptionItemUIModel> ProductOptions { get; set; }
        /// <summary>
        /// Bounds are doubles while ProductQuantity is an int, and nothing here enforces them.
        /// </summary>
        public double ProductQuantityMax
        {
            get { return _productQuantityMax; }
            set
            {
                _productQuantityMax = value;
                OnPropertyChanged(nameof(ProductQuantityMax));
            }
        }
        public double ProductQuantityMin
        {
            get { return _productQuantityMin; }
            set
            {
                _productQuantityMin = value;
                OnPropertyChanged(nameof(ProductQuantityMin));
            }
        }
        /// <summary>
        /// Changing the quantity notifies only this property, not ProductTotal.
        /// </summary>
        public int ProductQuantity
        {
            get { return _productQuantity; }
            set
            {
                _productQuantity = value;
                OnPropertyChanged(nameof(ProductQuantity));
            }
        }
        public int? OptionProductVariantID { get; set; }
        public bool IsOption { get; set; }
        public bool EarnStamps { get; set; }
        public MenuCategoryType? MenuCategoryType { get; set; }
        public int MenuCategoryID { get; set; }
        public int? MaxPortionPerPerson { get; set; }
        public DateTime? AddedDate { get; set; }

        public bool IsAllYouCanEat
        {
            get
            {
                // A null category gives false.
                return MenuCategoryType == Models.MenuCategoryType.AllYouCanEatHot ||
                    MenuCategoryType == Models.MenuCategoryType.AllYouCanEatCold;
            }
        }

        public int? MaximumSameItemsPerOrder { get; set; }
        public int SelectedSizeProductVariantID { get; set; }
        public bool IsCharge { get; set; }


        public DiscountUiEnum? DiscountType { get; set; }
        public string DiscountValueType { get; set; }
        public int NumberOfFreeProducts { get; set; }
    }


}
