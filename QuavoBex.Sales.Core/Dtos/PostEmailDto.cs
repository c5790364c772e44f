/*
 * An email to send for a branch, with recipients, subject, body and sender details, plus the
 * status, timestamps and failure reason of its delivery.
 */
using QuavoBex.Sales.Core.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class PostEmailDto
    {
        [Required]
        public int BranchID { get; set; }
        /// <summary>
        /// SystemID is optional here, unlike the int in BaseDto.
        /// </summary>
        public int? SystemID { get; set; }
        [Required]
        public string To { get; set; }
        public string Cc { get; set; }

        [Required]
        public string Subject { get; set; }
        [Required]
        public string Body { get; set; }
        public string FromName { get; set; }
        public MessageStatus? Status { get; set; }
        public DateTime? TimeRecevied { get; set; }
        public DateTime? TimeSent { get; set; }
        public string FailureReason { get; set; }
        public string ReplyTo { get; set; }
        /// <summary>
        /// Nullable, but it starts as false rather than null.
        /// </summary>
        public bool? IsVerificationEmail { get; set; } = false;
    }
}
