/*
 * Login credentials; the email must be present and well formed, and the password must be present.
 */
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class LoginDto
    {
        [Required]
        [EmailAddress(ErrorMessage = "Email address is not valid.")]
        public string Email { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
