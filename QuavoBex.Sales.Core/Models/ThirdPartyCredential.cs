/*
 * Maps a required Key and Value pair for a country and a ThirdPartyType, optionally per branch.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_ThirdPartyCredentials")]
    public class ThirdPartyCredential : BaseModel
    {
        public int CountryID { get; set; }

        /// <summary>
        /// Stored as tinyint, so every ThirdPartyType value saved must lie between 0 and 255.
        /// </summary>
        [Column(TypeName = "tinyint")]
        public ThirdPartyType ThirdPartyType { get; set; }

        [Required]
        public string Key { get; set; }

        [Required]
        public string Value { get; set; }

        [Required]
        public int? BranchID { get; set; }
    }
}
