/*
 * Maps one voucher and sales channel pair of S_VouchersSalesChannels, read through
 * VouchersMgmt.VouchersSalesChannels, with Voucher leading back to the voucher.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_VouchersSalesChannels")]
    public class VouchersSalesChannels
    {
        [Key]
        public int VoucherSalesChannelId { get; set; }
        public int SalesChannelID { get; set; }
        public int VoucherID { get; set; }
        public int SystemID { get; set; }

        public VouchersMgmt Voucher { get; set; }
    }
}
