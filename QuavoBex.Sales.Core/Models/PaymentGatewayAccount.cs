/*
 * Maps gateway accounts to table M_PaymentGatewayAccounts.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A system's account with a payment gateway.
    /// </summary>
    [Table("M_PaymentGatewayAccounts")]
    public class PaymentGatewayAccount : BaseModel
    {
        [Key]
        public int PaymentGatewayAccountID { get; set; }
        /// <summary>
        /// Typed as PaymentGatewayType, so it holds that enum's byte values, for example 1 for
        /// Stripe and 3 for Checkout.
        /// </summary>
        public PaymentGatewayType PaymentGatewayTypeId { get; set; }
        public string PublishableKey { get; set; }
        public bool IsArchived { get; set; }
    }
}
