/*
 * Maps a named menu in M_Menus together with its branch links and its categories.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_Menus")]
    public class Menu : SyncBaseModel
    {
        /// <summary>
        /// Both navigation collections start empty rather than null, so items can be added to a new
        /// menu before it is saved.
        /// </summary>
        public Menu()
        {
            BranchMenus = new HashSet<BranchMenu>();
            MenuCategories = new HashSet<MenuCategory>();
        }

        [Key]
        public int MenuID { get; set; }
        [Required]
        [StringLength(200)]
        public string Name { get; set; }

        public byte? CountryID { get; set; }

        [InverseProperty("Menu")]
        public virtual ICollection<BranchMenu> BranchMenus { get; set; }
        [InverseProperty("Menu")]
        public virtual ICollection<MenuCategory> MenuCategories { get; set; }
    }
}
