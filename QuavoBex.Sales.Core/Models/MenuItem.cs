/*
 * Maps menu items to table M_MenuItems, joining a menu category to a product variant with a price
 * of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// One product variant offered in one menu category.
    /// </summary>
    [Table("M_MenuItems")]
    public class MenuItem : BaseModel
    {
        [Key]
        public int MenuItemID { get; set; }
        public int MenuCategoryID { get; set; }
        public int ProductVariantID { get; set; }
        public decimal Price { get; set; }
        public short? Position { get; set; }

        [ForeignKey("MenuCategoryID"), InverseProperty("MenuItems")]
        public virtual MenuCategory MenuCategory { get; set; }

        /// <summary>
        /// Pairs with ProductVariant.MenuItems, so a variant lists every menu item that offers it.
        /// </summary>
        [ForeignKey("ProductVariantID"), InverseProperty("MenuItems")]
        public virtual ProductVariant ProductVariant { get; set; }
    }
}
