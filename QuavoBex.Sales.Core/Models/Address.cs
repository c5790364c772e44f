/*
 * Stores one postal address in table S_Addresses: up to three text lines, town, county, postcode,
 * a CountryID foreign key to Country, and optional coordinates. Branches and customer addresses
 * point back to it through their own Address navigation, which the two InverseProperty collections
 * expose from this side. The constructor starts both collections as empty sets, so new instances
 * can be added to at once without null checks.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_Addresses")]
    public class Address : SyncBaseModel
    {
        public Address()
        {
            Branches = new HashSet<Branch>();
            CustomerAddresses = new HashSet<CustomerAddress>();
        }

        [Key]
        public int AddressID { get; set; }
        [Required, StringLength(500)]
        public string Line1 { get; set; }
        [StringLength(500)]
        public string Line2 { get; set; }
        [StringLength(500)]
        public string Line3 { get; set; }
        [StringLength(100)]
        public string TownCity { get; set; }
        [StringLength(100)]
        public string County { get; set; }
        /// <summary>
        /// A byte key, so country IDs must lie in 0 to 255.
        /// </summary>
        public byte CountryID { get; set; }
        [StringLength(50)]
        public string Postcode { get; set; }
        public bool IsBranchAddress { get; set; }
        /// <summary>
        /// Both coordinates are nullable, so an address can exist without a map position.
        /// </summary>
        public double? Longitude { get; set; }
        public double? Latitude { get; set; }

        [InverseProperty("Address")]
        public virtual ICollection<Branch> Branches { get; set; }
        [InverseProperty("Address")]
        public virtual ICollection<CustomerAddress> CustomerAddresses { get; set; }

        [ForeignKey("CountryID")]
        public Country Country { get; set; }
    }
}
