/*
 * Keeps device and service settings in table AppSettings: a device identifier named DeivceID, four
 * required base URLs for the auth, sales configuration, logging and orders APIs, each at most 2000
 * characters, and a LogLevel.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.Models
{
    [Table("AppSettings")]
    public class AppSettings : BaseModel
    {
        [Key]
        public int AppSettingsID { get; set; }
        [StringLength(500)]
        public string DeivceID { get; set; }
        [Required,StringLength(2000)]
        public string AuthServerApiBaseUrl { get; set; }
        [Required, StringLength(2000)]
        public string SalesConfigurationApiBaseUrl { get; set; }
        [Required, StringLength(2000)]
        public string LoggingApiBaseUrl { get; set; }
        [Required, StringLength(2000)]
        public string OrdersApiBaseUrl { get; set; }
        public LogLevel LogLevel { get; set; }
    }
}
