/*
 * Holds one address record keyed by ID, with a SystemID from BaseModel. Every field is a plain
 * string with no length limit or required flag. The lower-case and underscore-separated property
 * names are used as they stand, so any code that binds to them must match them exactly.
 */
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Models
{
    public class AddressesDictionary : BaseModel
    {
        [Key]
        public int ID { get; set; }
        public string postcode { get; set; }
        public string placeid { get; set; }
        public string addressreference { get; set; }
        public string thoroughfare { get; set; }
        public string building_name { get; set; }
        public string sub_building_name { get; set; }
        public string sub_building_number { get; set; }
        public string building_number { get; set; }
        public string line_1 { get; set; }
        public string line_2 { get; set; }
        public string locality { get; set; }
        public string town_or_city { get; set; }
        public string county { get; set; }
        public string district { get; set; }
        public string country { get; set; }
    }
}
