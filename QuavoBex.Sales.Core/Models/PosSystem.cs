/*
 * Maps systems to table M_Systems; unlike the other models, it does not derive from BaseModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// One customer system (a tenant) with its channels, customers and countries.
    /// </summary>
    [Table("M_Systems")]
    public class PosSystem
    {
        [Key]
        public int SystemID { get; set; }
        [StringLength(200)]
        public string Name { get; set; }

        /// <summary>
        /// Each InverseProperty names the System navigation on SalesChannel, Customer and
        /// SystemsCountries that points back to this system.
        /// </summary>
        [InverseProperty("System")]
        public virtual ICollection<SalesChannel> SalesChannels { get; set; }

        [InverseProperty("System")]
        public virtual ICollection<Customer> Customers { get; set; }

        [InverseProperty("System")]
        public virtual ICollection<SystemsCountries> SystemsCountries { get; set; }
    }
}
