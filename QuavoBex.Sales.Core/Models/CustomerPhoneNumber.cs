/*
 * Maps phone numbers to table C_CustomerPhoneNumbers, each tied to one customer.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A customer's phone number: the dialling code and the number apart.
    /// </summary>
    [Table("C_CustomerPhoneNumbers")]
    public class CustomerPhoneNumber : BaseModel
    {
        [Key]
        public int PhoneNumberID { get; set; }
        public int CustomerID { get; set; }
        public short PhoneNumberTypeID { get; set; }
        /// <summary>
        /// Code allows at most 10 characters and Number at most 20.
        /// </summary>
        [StringLength(10)]
        public string Code { get; set; }
        [StringLength(20)]
        public string Number { get; set; }

        /// <summary>
        /// Joins through CustomerID and pairs with the Customer.CustomerPhoneNumbers collection.
        /// </summary>
        [ForeignKey("CustomerID"), InverseProperty("CustomerPhoneNumbers")]
        public virtual Customer Customer { get; set; }
    }
}
