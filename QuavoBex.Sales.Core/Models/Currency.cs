/*
 * Maps a row of Global_Currencies with a required name, code and symbol of limited length and an
 * integer currency number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_Currencies")]
    public class Currency
    {
        [Key]
        public int CurrencyID { get; set; }

        [StringLength(100)]
        [Required]
        public string CurrencyName { get; set; }

        [StringLength(10)]
        [Required]
        public string CurrencyCode { get; set; }

        [StringLength(10)]
        [Required]
        public string CurrencySymbol { get; set; }

        public int CurrencyNumber { get; set; }
    }
}
