/*
 * Keeps one serialized BagUIModel string per order, keyed by OrderID, with no SystemID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("O_BagUITemp")]
    public class BagUITemp
    {
        [Key]
        public int OrderID { get; set; }
        public string BagUIModel { get; set; }
    }
}
