/*
 * An editable customer address. Its data annotations require a non-empty reference name, postcode,
 * street, door number and city, and cap the reference name at 200 characters. Optional fields hold
 * the third address line, county, country ID, country object and country name. Flags mark newly
 * added, primary and billing addresses.
 */
using System.ComponentModel.DataAnnotations;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels
{
    public class PersonalDetailsLocationItemUIModel
    {
        public int ID { get; set; }
        [Required(AllowEmptyStrings = false, ErrorMessage = "Address Reference is required!")]
        [MaxLength(200, ErrorMessage = "The maximum length is 200 characters.")]
        public string LocationName { get; set; }
        [Required(AllowEmptyStrings = false, ErrorMessage = "PostCode is required!")]
        public string PostCode { get; set; }
        [Required(AllowEmptyStrings = false, ErrorMessage = "Street name is required!")]
        public string AddressDetailsOne { get; set; }
        /// <summary>
        /// Going by the error messages, AddressDetailsOne holds the street name and
        /// AddressDetailsTwo the door number.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Door Number is required!")]
        public string AddressDetailsTwo { get; set; }
        public string AddressDetailsThree { get; set; }
        [Required(AllowEmptyStrings = false, ErrorMessage = "City is required!")]
        public string TownCity { get; set; }
        public string County { get; set; }
        public byte CountryID { get; set; }
        public Country SelectedCountry { get; set; }
        public bool IsNewlyAdded { get; set; }
        public bool IsPrimaryLocation { get; set; }
        public int AddressID { get; set; }

        public bool IsBilling { get; set; }

        public string CountryName { get; set; }
    }
}
