/*
 * Maps a row of C_CustomerAddresses that links one customer to one address, with billing, primary
 * and archived flags and a display name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("C_CustomerAddresses")]
    public class CustomerAddress : BaseModel
    {

        /// <summary>
        /// Marked as key together with AddressID, so the pair of IDs identifies the row.
        /// </summary>
        [Key]
        public int CustomerID { get; set; }

        [Key]
        public int AddressID { get; set; }

        public bool IsBilling { get; set; }

        public bool IsPrimaryLocation { get; set; }

        public bool? IsArchived { get; set; }

        [StringLength(300)]
        public string Name { get; set; }

        [ForeignKey("AddressID")]
        [InverseProperty("CustomerAddresses")]
        public virtual Address Address { get; set; }

        [ForeignKey("CustomerID")]
        [InverseProperty("CustomerAddresses")]
        public virtual Customer Customer { get; set; }

        /// <summary>
        /// Not mapped, so this ID and the Archived flag below live only in memory; Archived is
        /// separate from the stored IsArchived column.
        /// </summary>
        [NotMapped]
        public int HubAddressID { get; set; }

        [NotMapped]
        public bool Archived { get; set; }
    }
}
