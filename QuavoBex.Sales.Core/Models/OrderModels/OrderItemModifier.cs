/*
 * Entity for O_OrderItemModifiers that ties an order item to a modifier item through two OrderItem
 * navigations. Its variant identifiers live only in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_OrderItemModifiers")]
    public class OrderItemModifier : BaseModel
    {
        public int OrderItemID { get; set; }
        public int OrderItemModifierID { get; set; }
        /// <summary>
        /// Neither variant id is stored, so both read null after loading.
        /// </summary>
        [NotMapped]
        public int? ProductVariantID { get; set; }
        [NotMapped]
        public int? OptionProductVariantID { get; set; }

        public virtual OrderItem OrderItem { get; set; }
        public virtual OrderItem ItemModifier { get; set; }
    }
}
