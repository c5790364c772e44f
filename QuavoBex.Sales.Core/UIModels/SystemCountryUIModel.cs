/*
 * Country list entry with a selection flag and a Currency. CountryID is a byte, so ids are limited
 * to 0–255.
 */
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels {
    public class SystemCountryUIModel {
        public byte CountryID { get; set; }
        public string CountryName { get; set; }
        public string FlagIconPath { get; set; }
        public bool IsSelected { get; set; }
        public Currency Currency { get; set; }

    }
}
