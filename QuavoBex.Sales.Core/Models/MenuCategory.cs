/*
 * Maps menu categories to table M_MenuCategories, linking each to its menu and holding its images
 * and items.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A section of a menu, with its images and items.
    /// </summary>
    [Table("M_MenuCategories")]
    public class MenuCategory : BaseModel
    {
        /// <summary>
        /// Starts both collections empty, so items and images can be added to a new category
        /// without a null check.
        /// </summary>
        public MenuCategory()
        {
            Images = new HashSet<FileTableBase>();
            MenuItems = new HashSet<MenuItem>();
        }

        [Key]
        public int MenuCategoryID { get; set; }
        public int MenuID { get; set; }
        /// <summary>
        /// Name must be present and at most 200 characters long.
        /// </summary>
        [Required, StringLength(200)]
        public string Name { get; set; }
        public short? Position { get; set; }

        [ForeignKey("MenuID"), InverseProperty("MenuCategories")]
        public virtual Menu Menu { get; set; }

        public virtual ICollection<FileTableBase> Images { get; set; }

        [InverseProperty("MenuCategory")]
        public virtual ICollection<MenuItem> MenuItems { get; set; }
    }
}
