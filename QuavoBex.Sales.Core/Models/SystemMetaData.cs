/*
 * Holds two API key strings under an integer ID; with no Table attribute, EF conventions pick the
 * table name.
 */
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Models
{
    public class SystemMetaData :BaseModel
    {
        [Key]
        public int ID { get; set; }
        public string GetAddressApiKey { get; set; }
        public string GoogleApiKey { get; set; }
    }
}
