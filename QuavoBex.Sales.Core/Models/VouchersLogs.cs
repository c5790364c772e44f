/*
 * Records one use of a voucher: the system, branch, customer and order it was used on, the value
 * taken, when it was used, its type and a byte status. The Voucher navigation leads back to the
 * VouchersMgmt row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_VouchersLogs")]
    public class VouchersLogs
    {
        [Key]
        public int VoucherLogId { get; set; }
        public int SystemID { get; set; }
        public int BranchID { get; set; }
        public int VoucherID { get; set; }
        public int CustomerID { get; set; }
        public int UsedOnOrderID { get; set; }
        public decimal VoucherUsedValue { get; set; }
        public DateTime UsedOn { get; set; }
        public string VoucherType { get; set; }
        public byte Status { get; set; }
        
        public VouchersMgmt Voucher { get; set; }
    }
}
