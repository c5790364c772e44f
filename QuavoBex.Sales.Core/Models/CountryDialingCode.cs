/*
 * Maps a row of Global_CountryDialingCodes, keyed by the dialing code string, with the area it
 * covers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_CountryDialingCodes")]
    public class CountryDialingCode
    {
        [Key]
        [StringLength(10)]
        public string DialingCode { get; set; }

        [Required]
        [StringLength(200)]
        public string AreaCovered { get; set; }

        /// <summary>
        /// Code "+44" with area "United Kingdom" gives "+44 (United Kingdom)".
        /// </summary>
        public override string ToString()
        {
            return DialingCode + " (" + AreaCovered + ")";
        }
    }
}
