/*
 * Maps S_TableOrderingPageData, a keyed row with two optional texts, Description and
 * ScanCompeletNotice, each at most 500 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_TableOrderingPageData")]
    public class TableOrderingPageData : BaseModel
    {
        [Key]
        public int TableOrderingPageDataID { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        [StringLength(500)]
        public string ScanCompeletNotice { get; set; }
    }
}
