/*
 * Maps a voucher of S_VouchersMgmt with its code, value, minimum order, validity dates, daily time
 * window and audit fields. Optional links point to a customer, a gift card, a retention scheme,
 * feedback and a product variant. The branch, sales channel and log lists point back through
 * Voucher; they are never initialized, so they stay null until loaded or assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_VouchersMgmt")]
    public class VouchersMgmt
    {

        /// <summary>
        /// ConcurrencyCheck puts the loaded VoucherID and GiftCardID into the WHERE clause of
        /// updates and deletes. A save then fails with a concurrency exception if either value
        /// changed in the database after loading.
        /// </summary>
        [Key]
        [ConcurrencyCheck]
        public int VoucherID { get; set; }

        public int SystemID { get; set; }

        public int? CustomerID { get; set; }

        public string Vouchercode { get; set; }

        public string VoucherDisplayText { get; set; }

        public bool VoucherActive { get; set; }

        public string IssueReason { get; set; }

        public string Type { get; set; }

        public string UsageType { get; set; }

        public string VoucherType { get; set; }

        public decimal VoucherValue { get; set; }

        public decimal MinimumOrderValue { get; set; }

        public DateTime? VoucherLastUsedOn { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }

        public int? ModifiedBy { get; set; }

        public DateTime ModifiedDate { get; set; }

        public bool? IsDeleted { get; set; }

        public decimal? VoucherUsedValue { get; set; }

        public int? RetentionSchemeID { get; set; }

        public string VoucherDescription { get; set; }

        [ConcurrencyCheck]
        public int? GiftCardID { get; set; }

        public List<VouchersMgmtBranchLinking> VouchersMgmtBranchLinkings { get; set; }

        public List<VouchersSalesChannels> VouchersSalesChannels { get; set; }

        public List<VouchersLogs> VouchersLogs { get; set; }

        public GiftCard GiftCard { get; set; }

        public int? FeedbackID { get; set; }

        public TimeSpan? ValidFromTime { get; set; }

        public TimeSpan? ValidToTime { get; set; }

        public bool? OnFirstOrder { get; set; }

        /// <summary>
        /// Counts whole days between ValidFrom and ValidTo and drops the remainder: 47 hours apart
        /// gives 1, and a ValidTo before ValidFrom gives a negative number.
        /// </summary>
        [NotMapped]
        public int VoucherDays
        {
            get
            {
                return (this.ValidTo - this.ValidFrom).Days;
            }
        }

        public int? ProductVariantID { get; set; }
    }
}
