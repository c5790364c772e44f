/*
 * Request to push a notification to chosen customers, all customers or anonymous customers, within
 * a system and country.
 */
using QuavoBex.Sales.Core.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class NotificationDto
    {
        /// <summary>
        /// Not validated, so this list may be null or empty.
        /// </summary>
        public List<int> CustomerIDs { get; set; }

        /// <summary>
        /// AllowEmptyStrings = false makes an empty string fail validation, not just null; the same
        /// applies to NotificationBody.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Notification Title is required.")]
        public string NotificationTitle { get; set; }

        [Required(AllowEmptyStrings = false, ErrorMessage = "Notification Body is required.")]
        public string NotificationBody { get; set; }
        public int SystemID { get; set; }
        public byte CountryID { get; set; }
        public bool IsAllCustomerSelected { get; set; }
        public bool SendToAnonymousCustomers { get; set; }
    }
}
