/*
 * Entity for M_HiddenMenuItems marking one menu item as hidden at one branch, along with a country
 * byte. Both navigations bind through ForeignKey attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_HiddenMenuItems")]
    public class HiddenMenuItem : BaseModel
    {
        public int BranchID { get; set; }
        public int MenuItemID { get; set; }
        public byte CountryID { get; set; }

        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }
        [ForeignKey("MenuItemID")]
        public MenuItem MenuItem { get; set; }
    }
}
