/*
 * One row of a gift card list: code, amount, creation date, sender, recipient contact, when the
 * recipient was added, and the linked voucher.
 */
using System;

namespace QuavoBex.Sales.Core.Dtos
{
    public class GiftCardListDto
    {
        public int GiftCardID { get; set; }
        public string GiftCardCode { get; set; }
        public decimal GiftAmount { get; set; }
        public DateTime CreatedDate { get; set; }
        public string SenderEmail { get; set; }
        public string RecipientContact { get; set; }
        public DateTime? RecipientAddedOn { get; set; }
        /// <summary>
        /// Nullable, so a listed card need not have a voucher.
        /// </summary>
        public int? VoucherID { get; set; }
    }
}
