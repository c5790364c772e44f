/*
 * Maps a Global_Languages row with its flag image and the SystemsCountries rows that point to it
 * through their Language navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_Languages")]
    public class S_Languages : BaseModel
    {
        [Key]
        public int LanguageID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// NotMapped: SystemID lives only in memory and is never read from or written to the table.
        /// </summary>
        [NotMapped]
        public int SystemID { get; set; }

        public int FlagID { get; set; }

        public Global_FlagImages Flag { get; set; }

        [InverseProperty("Language")]
        public ICollection<SystemsCountries> SystemsCountries { get; set; }

    }
}
