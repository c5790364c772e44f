/*
 * Maps a user of S_Users with a system, name, email, password and role ID; the EmailAddress
 * validation checks the email format.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_Users")]
    public class Users
    {
        [Key]
        public int UserId { get; set; }
        [Required]
        public int SystemID { get; set; }
        [Required]
        public string UserName { get; set; }
        [Required]
        [EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }       
        [Required]      
        public int? RoleID { get; set; }

        /// <summary>
        /// NotMapped, so EF never loads Role; code must set it from RoleID.
        /// </summary>
        [NotMapped]
        public UserRoles Role { get; set; }

    }   
}
