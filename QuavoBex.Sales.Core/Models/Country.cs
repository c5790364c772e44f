/*
 * Maps a row of Global_Countries with its name, default culture and whether a postcode is
 * mandatory. It links to its currency and flag, and to the branches, customers and system links
 * that point back through their Country navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_Countries")]
    public class Country
    {
        /// <summary>
        /// Starts the three collections empty so related rows can be added to a new country without
        /// a null check.
        /// </summary>
        public Country()
        {
            Branches = new HashSet<Branch>();
            Customers = new HashSet<Customer>();
            SystemsCountries = new HashSet<SystemsCountries>();
        }

        /// <summary>
        /// A byte key allows at most 256 countries, IDs 0 to 255.
        /// </summary>
        [Key]
        public byte CountryID { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        [Required]
        [StringLength(10)]
        public string DefaultCulture { get; set; }

        public bool PostcodeIsMandatory { get; set; }

        [InverseProperty("Country")]
        public virtual ICollection<Branch> Branches { get; set; }

        [InverseProperty("Country")]
        public virtual ICollection<Customer> Customers { get; set; }

        [InverseProperty("Country")]
        public virtual ICollection<SystemsCountries> SystemsCountries { get; set; }

        /// <summary>
        /// Nullable, so a country may have no currency; FlagID below is not nullable, so every
        /// country needs a flag.
        /// </summary>
        [ForeignKey("Currency")]
        public int? CurrencyID { get; set; }
        public virtual Currency Currency { get; set; }

        [ForeignKey("Flag")]
        public int FlagID { get; set; }
        public virtual Global_FlagImages Flag { get; set; }
    }
}
