/*
 * Maps one row of the password-reset code table, tying a code of at most 10 characters to one
 * customer and an expiry time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A password-reset code sent to a customer, valid until it expires.
    /// </summary>
    [Table("C_CustomerPasswordResetCodes")]
    public class CustomerPasswordResetCodes : BaseModel
    {
        [Key]
        public int ResetCodeID { get; set; }
        public int CustomerID { get; set; }
        [StringLength(10)]
        public string Code { get; set; }
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Joins on CustomerID and pairs with Customer.CustomerPasswordResetCodes, so both ends
        /// describe the same relationship.
        /// </summary>
        [ForeignKey("CustomerID"), InverseProperty("CustomerPasswordResetCodes")]
        public virtual Customer Customer { get; set; }
    }
}
