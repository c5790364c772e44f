/*
 * Maps one row of the payment gateway customer table, linking a customer to their id at one
 * payment gateway account.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A customer as the payment gateway knows them.
    /// </summary>
    [Table("C_PaymentGatewayCustomers")]
    public class PaymentGatewayCustomer : BaseModel
    {
        [Key]
        public int PaymentGatewayCustomerPK { get; set; }
        public int CustomerID { get; set; }
        public int PaymentGatewayAccountID { get; set; }
        /// <summary>
        /// The gateway's own id for the customer, held as a string, unlike the integer keys above.
        /// </summary>
        public string PaymentGatewayCustomerID { get; set; }
    }
}
