/*
 * Defines the registration form with data-annotation rules; a validator such as
 * Validator.TryValidateObject reports each failing rule's ErrorMessage.
 */
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// What a customer fills in to register.
    /// </summary>
    public class RegisterCustomerDto
    {
        [Required(ErrorMessage = "Please enter your first name")]
        public string FirstName { get; set; }

        [Required(ErrorMessage = "Please enter your last name")]
        public string LastName { get; set; }

        [Required(ErrorMessage = "Please enter your email address"), EmailAddress(ErrorMessage = "Please enter a valid email address")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// RegularExpression lets an empty value pass, so Required catches that case; "07700900123"
        /// passes, while "+44 7700" fails on the plus and the space.
        /// </summary>
        [Required(ErrorMessage = "Please enter your mobile number"), RegularExpression("^\\d+$", ErrorMessage = "Please enter the mobile number in digits only")]
        public string Number { get; set; }

        /// <summary>
        /// A five-character password fails MinLength.
        /// </summary>
        [Required(ErrorMessage = "Please enter a password"), MinLength(6, ErrorMessage = "The password needs at least 6 characters")]
        public string Password { get; set; }

        /// <summary>
        /// Compare checks this against Password, so only matching values pass.
        /// </summary>
        [Compare(nameof(Password), ErrorMessage = "The passwords do not match")]
        public string ConfirmPassword { get; set; }

        public string PromotionCode { get; set; }

        public bool? IsShareInfo { get; set; }
    }
}
