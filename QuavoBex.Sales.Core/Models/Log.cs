/*
 * Shared base for the Error and Event log records. It holds the log time, method name, device
 * manufacturer and name, customer ID and app version, with length limits on the device and version
 * strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    public class Log : BaseModel
    {
        /// <summary>
        /// Set to local DateTime.Now when the object is constructed, so the time reflects object
        /// creation and not the moment of saving.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now;
        public string Method { get; set; }

        [StringLength(500)]
        public string DeviceManufacturer { get; set; }

        [StringLength(500)]
        public string DeviceName { get; set; }
        public int CustomerID { get; set; }
        /// <summary>
        /// StringLength(20) limits the version text, so a longer value fails validation.
        /// </summary>
        [StringLength(20)]
        public string AppVersion { get; set; }

    }
}
