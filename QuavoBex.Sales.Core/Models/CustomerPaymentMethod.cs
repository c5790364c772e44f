using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A card a customer saved with the payment gateway, with its billing address.
    /// </summary>
    [Table("C_CustomerPaymentMethods")]
    public class CustomerPaymentMethod : BaseModel
    {
        [Key]
        public int CustomerPaymentMethodID { get; set; }
        public int CustomerID { get; set; }
        public byte CountryID { get; set; }
        public int AddressID { get; set; }
        public string NameOnCard { get; set; }
        public bool IsPrimary { get; set; }
        public string CardLast4 { get; set; }
        public string CardBrand { get; set; }
        public long CardExpMonth { get; set; }
        public long CardExpYear { get; set; }
        public string PaymentMethodID { get; set; }
        public PaymentGatewayCustomer PaymentGatewayCustomer { get; set; }

        /// <summary>
        /// Set by the backend when the card could not be saved.
        /// </summary>
        [NotMapped]
        public string FailureMessage { get; set; }
    }
}
