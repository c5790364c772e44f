/*
 * Entity for one line of an order stored in O_OrderItems, with price, quantity, VAT and menu
 * category, linked to its order and to its modifier rows. Two extra values are kept in memory
 * only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_OrderItems")]
    public class OrderItem : BaseModel
    {
        /// <summary>
        /// The database assigns this identity value on insert, so new items leave it at zero.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int OrderItemID { get; set; }
        public int OrderID { get; set; }
        [StringLength(50)]
        public string PLU { get; set; }
        /// <summary>
        /// Null when the item has no linked product variant.
        /// </summary>
        public int? ProductVariantID { get; set; }
        [Required]
        [StringLength(300)]
        public string Name { get; set; }
        /// <summary>
        /// Price and VatAmount use the SQL money type, which stores four decimal places.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        [Column(TypeName = "money")]
        public decimal VatAmount { get; set; }
        public int MenuCategoryID { get; set; }
        public bool? IsByWaiter { get; set; }
        public DateTime? AddedDate { get; set; }
        public virtual Order Order { get; set; }
        public virtual List<OrderItemModifier> OrderItemModifiers { get; set; }
        public virtual List<OrderItemModifier> OrderItems { get; set; }

        /// <summary>
        /// NotMapped properties are never saved to or loaded from the table, so they hold defaults
        /// after a query unless code sets them.
        /// </summary>
        [NotMapped]
        public string ItemImagePath { get; set; }

        [NotMapped]
        public bool EarnStamps { get; set; }
    }
}
