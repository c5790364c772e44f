/*
 * Maps one M_DeliveryRadiusPricing row, pairing a distance range and postcode with a delivery
 * charge and minimum order amount, linked to a branch.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{


    [Table("M_DeliveryRadiusPricing")]
    public class MDeliveryRadiusPricing : BaseModel
    {

        [Key]
        [Column("DeliveryRadiusPricingID")]
        public int DeliveryRadiusPricingId { get; set; }
        /// <summary>
        /// Marked obsolete, so each use compiles with a warning pointing to BranchID.
        /// </summary>
        [Column("BranchMenuID")]
        [System.Obsolete("Use BranchID inestead")]
        public int BranchMenuId { get; set; }
        public decimal FromDistance { get; set; }
        public decimal ToDistance { get; set; }
        [Column(TypeName = "money")]
        public decimal DeliveryCharge { get; set; }

        public decimal MinOrderAmount { get; set; }

        /// <summary>
        /// Because this key is nullable, a row may exist without a branch. It is the key behind
        /// Branch, whose inverse collection is DeliveryRadiusPricing.
        /// </summary>
        public int? BranchID { get; set; }
        [ForeignKey(nameof(BranchID))]
        [InverseProperty("DeliveryRadiusPricing")]
        public Branch Branch { get; set; }


        public int? SystemID { get; set; }

        public string PostCode { get; set; }


    }
}
