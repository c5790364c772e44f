/*
 * Pairs a gift card with its voucher details; both start as new objects, not null.
 */
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.Dtos
{
    public class GiftCardDetailsDto
    {
        public VoucherDetailsDto voucherDetails { get; set; } = new VoucherDetailsDto();
        public GiftCard GiftCard { get; set; } = new GiftCard();
    }
}
