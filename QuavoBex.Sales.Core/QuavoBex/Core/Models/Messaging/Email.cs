/*
 * An Entity Framework entity for one email with its recipients, content, status, times and failure
 * text. It owns a set of EmailAction rows, each of which schedules a send of this email.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class Email
    {
        /// <summary>
        /// Starts the action set empty so actions can be added before the entity is saved or
        /// loaded.
        /// </summary>
        public Email()
        {
            EmailActions = new HashSet<EmailAction>();
        }
        [Key]
        public Int64 EmailID { get; set; }
        public Int64 BranchID { get; set; }
        public int? SystemID { get; set; }
        public int Status { get; set; }
        [Column(TypeName = "datetime2")]
        public DateTime? TimeRecevied { get; set; }
        [Column(TypeName = "datetime2")]
        public DateTime? TimeSent { get; set; }
        /// <summary>
        /// Required makes validation reject an email with no recipient list, subject or body, while
        /// CcEmails, ReplyTo and FromName may stay null.
        /// </summary>
        [Required]
        public string ToEmails { get; set; }
        public string CcEmails { get; set; }
        [Required]
        public string Subject { get; set; }
        [Required]
        public string Body { get; set; }
        public string FailureReasonText { get; set; }
        public string FromName { get; set; }
        public virtual ICollection<EmailAction> EmailActions { get; set; }
        public string ReplyTo { get; set; }

    }
}
