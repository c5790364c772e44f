/*
 * An entity for one text message with its number, body, status and times, owning SmsAction rows
 * that schedule its sending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class Sms
    {
        /// <summary>
        /// Starts the action set empty so actions can be added before the entity is saved or
        /// loaded.
        /// </summary>
        public Sms()
        {
            SmsActions = new HashSet<SmsAction>();
        }
        [Key]
        public long SmsID { get; set; }
        public long BranchID { get; set; }
        public int? SystemID { get; set; }
        public string FailureReasonText { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Unlike on Email, these times carry no datetime2 column type, so they use the provider's
        /// default date mapping.
        /// </summary>
        public DateTime? TimeRecevied { get; set; }
        public DateTime? TimeSent { get; set; }
        public string ToNumber { get; set; }
        public string Body { get; set; }
        public virtual ICollection<SmsAction> SmsActions { get; set; }
    }
}
