using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_ProductVariantImages")]
    public class ProductVariantImage : FileTableBase
    {
        [Key, Column("ProductVariantImageID")]
        public int ProductVariantImageId { get; set; }

        //is sitecore named foreign key when imported.
        //this is actually the product id.
        [Column("ProductVariantID")]
        public int? ProductId { get; set; }
        
        public int? ProductVariantLegacyID { get; set; }
    }
}
