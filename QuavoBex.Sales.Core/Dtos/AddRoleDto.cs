/*
 * Validated request to give a user a named role; both fields are required.
 */
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class AddRoleDto
    {
        [Required]
        public string UserId { get; set; }
        [Required]
        public string Role { get; set; }
    }
}
