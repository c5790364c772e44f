/*
 * Maps a row of S_BranchPhoneNumbers: one phone number of a branch, split into a code of up to 10
 * characters and a number of up to 50, with a type ID and the Branch navigation resolved through
 * BranchID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;



namespace QuavoBex.Sales.Core.Models
{
    [Table("S_BranchPhoneNumbers")]
    public class BranchPhoneNumber : SyncBaseModel
    {
        [Key]
        public int PhoneNumberID { get; set; }

        public int BranchID { get; set; }

        public short PhoneNumberTypeID { get; set; }

        [Required]
        [StringLength(10)]
        public string Code { get; set; }

        [Required]
        [StringLength(50)]
        public string Number { get; set; }

        public byte? CountryID { get; set; }

        [ForeignKey("BranchID")]
        [InverseProperty("BranchPhoneNumbers")]
        public virtual Branch Branch { get; set; }
    }
}
