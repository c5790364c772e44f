/*
 * Maps one voucher and branch pair of S_VouchersMgmtBranchLinking; VouchersMgmt reaches these rows
 * through its VouchersMgmtBranchLinkings list, and Voucher leads back.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_VouchersMgmtBranchLinking")]
    public class VouchersMgmtBranchLinking : BaseModel
    {
        [Key]
        public int VoucherBranchID { get; set; }
        public int SystemID { get; set; }
        public int BranchID { get; set; }
        public int VoucherID { get; set; }

        public VouchersMgmt Voucher { get; set; }
    }
}
