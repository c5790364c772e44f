using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A product variant a branch has run out of.
    /// </summary>
    [Table("M_OutOfStockItems")]
    public class OutOfStockItem : BaseModel
    {
        [Key]
        public int OutOfStockItemID { get; set; }
        public int BranchID { get; set; }
        public int ProductVariantID { get; set; }

        [ForeignKey("BranchID"), InverseProperty("OutOfStockItems")]
        public virtual Branch Branch { get; set; }
    }
}
