/*
 * Entity for one loyalty transaction row in C_CustomerPointTransactions. It ties a required
 * customer, an optional branch and an optional order to points, stamps, the order amount and any
 * amount paid with loyalty points, and it records who last changed it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace QuavoBex.Sales.Core.Models
{
    [Table("C_CustomerPointTransactions")]
    public class CustomerPointTransaction:BaseModel
    {
        [Key]
        public int CustomerPointTrasactionID { get; set; }

        public int CustomerID { get; set; }

        public int? BranchID { get; set; }

        /// <summary>
        /// SQL datetime is coarser than .NET DateTime (about 3 ms steps), so finer ticks are
        /// rounded on save.
        /// </summary>
        [Column(TypeName = "datetime")]

        public DateTime? TrasactionTime { get; set; }

        /// <summary>
        /// decimal(9, 2) keeps two decimal places and at most seven integer digits, so 1234567.89
        /// is the largest positive value.
        /// </summary>
        [Column(TypeName = "decimal(9, 2)")]

        public decimal? Points { get; set; }

        public int Stamps { get; set; }

        [Column(TypeName = "money")]
        public decimal? OrderTransactionAmount { get; set; }

        [Column(TypeName = "money")]
        public decimal? LoyaltyPointPaymentAmount { get; set; }
        /// <summary>
        /// InverseProperty pairs this with Customer.CustomerPointTransactions, so both ends
        /// describe the same relationship and not two separate ones.
        /// </summary>
        [ForeignKey("CustomerID")]
        [InverseProperty("CustomerPointTransactions")]
        public virtual Customer Customer { get; set; }

        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }
        public int? OrderID { get; set; }
        public int? ModifiedBy { get; set; }
        /// <summary>
        /// NotMapped, so this value lives only in memory and is never read from or written to the
        /// table.
        /// </summary>
        [NotMapped]
        public string ModifiedByName { get; set; }
    }
}
