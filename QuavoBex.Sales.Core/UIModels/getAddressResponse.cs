/*
 * Plain data shapes for an address lookup: getAddressResponse holds a postcode with its
 * AddressResult entries, coordinates and a message, while AddressInDetails wraps
 * googleAddressResponse results with a status.
 */
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
  public  class getAddressResponse
    {  

        public string postcode { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new response can be enumerated without a null check unless
        /// a caller assigns null.
        /// </summary>
        public List<AddressResult> addresses { get; set; } = new List<AddressResult>();

        public string latitude { get; set; }
        public string longitude { get; set; }

        public string Message { get; set; }
    }

    public class AddressInDetails
    {
        /// <summary>
        /// Has no initializer, so this stays null until assigned, unlike addresses above.
        /// </summary>
        public List<googleAddressResponse.Result> results { get; set; }
        public string status { get; set; }
    }

    public class AddressResult
    {
        public string addressreference { get; set; }
        public string postcode { get; set; }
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
