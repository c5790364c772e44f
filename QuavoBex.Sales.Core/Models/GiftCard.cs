/*
 * Entity for S_GiftCard holding a generated code, an amount, the sender and recipient details,
 * payment session data and an expiry date. The recipient customer is nullable until someone adds
 * the voucher. Two columns are concurrency tokens, so conflicting updates to the same card fail
 * and are not silently overwritten.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_GiftCard")]
    public class GiftCard : BaseModel
    {
        /// <summary>
        /// ConcurrencyCheck adds this column's original value to the WHERE clause of updates. For
        /// the key this does not change which row matches.
        /// </summary>
        [Key]
        [ConcurrencyCheck]
        public int GiftCardID { get; set; }
        public string GiftCardCode { get; set; }
        public decimal GiftAmount { get; set; }
        public DateTime GeneratedOn { get; set; }
        public int SendersCustomerID { get; set; }

        public string GiftMessage { get; set; }
        public string RecipientName { get; set; }
        public string SenderName { get; set; }

        public string SenderEmail { get; set; }

        public byte MessageOption { get; set; }

        public string RecipientContact { get; set; }
        public DateTime? RecipientAddedVoucherat { get; set; }
        /// <summary>
        /// If another save sets RecipientCustomerID between this read and this save, the update
        /// matches no row and the save throws a concurrency exception.
        /// </summary>
        [ConcurrencyCheck]
        public int? RecipientCustomerID { get; set; }
        public string PaymentSessionID { get; set; }
        public DateTime? PaymentDate { get; set; }

        public DateTime ExpireOn { get; set; }
        public VouchersMgmt Vouchers{ get; set; }

    }
}
