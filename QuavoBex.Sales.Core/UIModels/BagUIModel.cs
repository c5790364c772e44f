using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;

namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// The customer's basket: its lines, where and how the order is taken, and the money that
    /// makes up the total.
    /// </summary>
    public class BagUIModel : BaseDto
    {
        public int OrderId { get; set; }
        public int CustomerID { get; set; }
        public int BranchID { get; set; }
        public int SalesChannelID { get; set; }
        public SalesChannelType SalesChannelType { get; set; }
        public int? ProviderLocationID { get; set; }
        public byte OrderState { get; set; }
        public byte? OrderAction { get; set; }
        public string Name { get; set; }
        public string SalesChannelShortText { get; set; }
        public DateTime OrderDate { get; set; }
        public DateTime? CollectionDeliveryTime { get; set; }
        public string TableNumber { get; set; }
        public int? DeliveryAddressID { get; set; }
        public string DeliveryAddress { get; set; }
        public string Notes { get; set; }

        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public string LocationTitle { get; set; }
        public string LocationAddress { get; set; }
        public string LocationOpeningTimes { get; set; }
        public string LocationPhoneNo { get; set; }
        public double LocationLatitude { get; set; }
        public double LocationLongitude { get; set; }

        public FailureType? FailureType { get; set; }
        public string FailureMessage { get; set; }
        public string UserNoticeMessage { get; set; }

        public ObservableCollection<BagOrderItemUIModel> BagOrderItems { get; set; } = new ObservableCollection<BagOrderItemUIModel>();

        public decimal ServiceCharge { get; set; }
        public decimal DeliveryCharge { get; set; }
        public decimal BagCharge { get; set; }
        public decimal VoucherUsedValue { get; set; }

        /// <summary>
        /// The discount of a promotion the store offers everyone, kept apart from the customer's
        /// own voucher.
        /// </summary>
        public decimal StorePromotionUsedValue { get; set; }
        public decimal LoyaltyPointPaymentAmount { get; set; }
        public decimal LoyaltyPointsEarned { get; set; }
        public decimal Tip { get; set; }

        public bool HasItems => BagOrderItems != null && BagOrderItems.Any();

        public double? BagItemCount => BagOrderItems?.Sum(i => i.ProductQuantity);

        /// <summary>
        /// The lines' totals, options and line VAT included.
        /// </summary>
        public decimal Subtotal => BagOrderItems?.Sum(i => i.ProductTotal) ?? decimal.Zero;

        public decimal VatTotal => BagOrderItems?.Sum(i => i.VatAmount) ?? decimal.Zero;

        /// <summary>
        /// The subtotal with the charges and the tip added, and the voucher, the store promotion and
        /// the loyalty-point payment taken off.
        /// </summary>
        public decimal Total => Subtotal + ServiceCharge + DeliveryCharge + BagCharge + Tip - VoucherUsedValue - StorePromotionUsedValue - LoyaltyPointPaymentAmount;

        /// <summary>
        /// A line for the same variant with the same options gets the new quantity (a quantity
        /// change) or the added one; a line whose quantity drops to zero is removed. Anything else
        /// becomes a new line.
        /// </summary>
        public void AddItemToOrder(BagOrderItemUIModel item, bool isQuantityChange)
        {
            BagOrderItems ??= new ObservableCollection<BagOrderItemUIModel>();
            var line = BagOrderItems.FirstOrDefault(i => i == item || IsSameLine(i, item));
            if (line == null)
            {
                if (item.ProductQuantity > 0)
                {
                    item.AddedDate ??= DateTime.Now;
                    BagOrderItems.Add(item);
                }
                return;
            }

            line.ProductQuantity = isQuantityChange || line == item ? item.ProductQuantity : line.ProductQuantity + item.ProductQuantity;
            if (line.ProductQuantity <= 0)
                BagOrderItems.Remove(line);
        }

        /// <summary>
        /// A fixed amount, or a percentage of the subtotal: 15 on a 20.00 subtotal gives 3.00.
        /// </summary>
        public void AddTip(bool isAmount, decimal value)
        {
            Tip = isAmount ? value : Math.Round(Subtotal * value / 100, 2);
        }

        private static bool IsSameLine(BagOrderItemUIModel a, BagOrderItemUIModel b)
        {
            return a.ProductVariantID == b.ProductVariantID
                && a.Plu == b.Plu
                && SelectedOptions(a).SequenceEqual(SelectedOptions(b));
        }

        private static IEnumerable<string> SelectedOptions(BagOrderItemUIModel item)
        {
            return (item.ProductOptions ?? new List<OptionItemUIModel>())
                .Where(o => o.IsSelected)
                .Select(o => $"{o.ProductVariantID}:{o.OptionID}:{o.Quantity}")
                .OrderBy(o => o);
        }
    }
}
