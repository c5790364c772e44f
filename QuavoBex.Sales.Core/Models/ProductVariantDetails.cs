/*
 * Adds navigation collections to the partial ProductVariant: its images, its nutritional items,
 * and the menu items offering it, paired with MenuItem.ProductVariant.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    public partial class ProductVariant
    {
        public virtual ICollection<ProductVariantImage> Images { get; set; }

        [InverseProperty("ProductVariant")]
        public virtual ICollection<MenuItem> MenuItems { get; set; }

        public virtual ICollection<P_ProductVariantNutritionalItems> P_ProductVariantNutritionalItems { get; set; }
    }
}
