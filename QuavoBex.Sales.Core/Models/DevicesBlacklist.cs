/*
 * Entity for Global_DevicesBlacklist, which lists device IDs and tokens per system. It does not
 * derive from BaseModel, so its SystemID is declared here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_DevicesBlacklist")]
    public class DevicesBlacklist
    {
        [Key]
        public int BlacklistID { get; set; }
        public string DeviceID { get; set; }
        public string DeviceToken { get; set; }
        public int SystemID { get; set; }
        /// <summary>
        /// Set to local DateTime.Now when the object is constructed, not when it is saved, unless
        /// the caller overwrites it.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.Now;
    }
}
