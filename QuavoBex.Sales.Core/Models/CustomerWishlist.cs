/*
 * Entity for C_CustomerWishlist with one customer and product-variant pair per row under its own
 * key. The ProductVariant navigation binds to ProductVariantID by naming convention.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("C_CustomerWishlist")]
    public class CustomerWishlist : BaseModel
    {
        [Key]
        public int CustomerWishlistID { get; set; }
        public int CustomerID { get; set; }
        public int ProductVariantID { get; set; }
        public ProductVariant ProductVariant { get; set; }
    }
}
