/*
 * Maps a role of S_UserRoles, an integer RoleID with its RoleName, without deriving from
 * BaseModel.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_UserRoles")]
    public class UserRoles
    {
        [Key]
        public int RoleID { get; set; }
        public string RoleName { get; set; }       

    }
}
