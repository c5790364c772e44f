/*
 * Entity for one payment in O_OrderPayments: its type, amount and authorization code, attached to
 * an order through OrderID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_OrderPayments")]
    public class OrderPayment
    {
        [Key]
        public int OrderPaymentID { get; set; }
        public int OrderID { get; set; }
        /// <summary>
        /// The enum is stored as a tinyint, so its numeric values need to fit in 0 to 255.
        /// </summary>
        [Column(TypeName = "tinyint")]
        public PaymentType PaymentType { get; set; }
        [Column(TypeName = "money")]
        public decimal Amount { get; set; }
        public string AuthCode { get; set; }
        /// <summary>
        /// This navigation is bound to the OrderID column above.
        /// </summary>
        [ForeignKey("OrderID")]
        public Order Order { get; set; }
    }
}
