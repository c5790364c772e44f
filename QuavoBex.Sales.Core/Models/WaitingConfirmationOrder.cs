/*
 * Maps one O_WaitingConfirmationOrder row per OrderId. It holds a payment ID and method type, a
 * key pair, a device token, an expiry time, and the order's system, country, customer and branch.
 * It also carries the order's loyalty, stamp, voucher, store promotion and free product voucher
 * figures as plain values with no navigations, so nothing here loads the related rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("O_WaitingConfirmationOrder")]
    public class WaitingConfirmationOrder
    {
        [Key]
        public int OrderId { get; set; }
        public string PaymentId { get; set; }
        public string PublishableKey { get; set; }
        public string SecretKey { get; set; }
        public string DeviceToken { get; set; }
        public DateTime ExpirOn { get; set; }
        public long RalbeFenOrderID { get; set; }
        public string PaymentMethodType { get; set; }

        public int SystemID { get; set; }
        public int CountryID { get; set; }
        public int CustomerID { get; set; }
        public int BranchID { get; set; }

        //loyalty parameters
        public decimal LoyaltyPointsEarned { get; set; }
        public int UsedStampsCount { get; set; }
        public int EarnedStampCount { get; set; }
        public decimal LoyaltyPointPayment { get; set; }
        //Stamp Scheme
        public bool HasStampDiscount { get; set; }
        public bool IsPaymentWithCard { get; set; }
        public string SalesChannelType { get; set; }
        /// <summary>
        /// The voucher and store promotion IDs and amounts are nullable, so an order may carry none
        /// of them.
        /// </summary>
        public int? VoucherID { get; set; }
        public decimal? VoucherUsedValue { get; set; }
        public string VoucherType { get; set; }

        public int? StorePromotionID { get; set; }
        public decimal? StorePromotionUsedValue { get; set; }

        public int? FreeProductVoucherID { get; set; }

    }
}
