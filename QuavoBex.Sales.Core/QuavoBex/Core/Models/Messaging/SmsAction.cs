/*
 * An entity for one scheduled send of an Sms, joined by SmsID, with its send time and failure
 * count; its navigation property is named Smss.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class SmsAction
    {
        [Key]
        public Int64 SmsActionID { get; set; }
        public Int64 SmsID { get; set; }
        public int NumberOfFailures { get; set; }
        [Column(TypeName = "datetime2")]
        public DateTime TimeToSend { get; set; }
        public virtual Sms Smss { get; set; }
    }
}
