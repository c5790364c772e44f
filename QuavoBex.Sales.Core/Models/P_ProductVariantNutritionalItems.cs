using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// The amount of one nutrient in a product variant and its share of the daily intake.
    /// </summary>
    [Table("P_ProductVariantNutritionalItems")]
    public class P_ProductVariantNutritionalItems : BaseModel
    {
        [Key]
        public int ProductVariantNutritionalItemID { get; set; }
        public int ProductVariantID { get; set; }
        public NutritionalItemName NutritionalItemName { get; set; }
        public decimal Amount { get; set; }
        public decimal DailyPercent { get; set; }
    }
}
