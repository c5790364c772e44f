/*
 * Maps one row of M_ProductVariants, a named variant tied to a Product through ProductID and to a
 * Size through SizeID. Size lists its variants back through its ProductVariants collection, and
 * PosProductID may stay null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_ProductVariants")]
    public partial class ProductVariant : BaseModel
    {
        [Key]
        public int ProductVariantID { get; set; }

        [Required, StringLength(500)]
        public string Name { get; set; }

        public int SizeID { get; set; }
        public int ProductID { get; set; }
        public int? PosProductID { get; set; }


        [ForeignKey("ProductID")]
        public virtual Product Product { get; set; }

        [ForeignKey("SizeID"),InverseProperty("ProductVariants")]
        public virtual Size Size { get; set; }
        public short? Position { get; set; }

        /// <summary>
        /// decimal(9, 3) keeps three decimals, so Weight and Volume go up to 999999.999.
        /// </summary>
        [Column(TypeName = "decimal(9, 3)")]
        public decimal? Weight { get; set; }

        [Column(TypeName = "decimal(9, 3)")]
        public decimal? Volume { get; set; }

    }
}
