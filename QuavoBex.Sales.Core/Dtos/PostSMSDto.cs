/*
 * An SMS to send for a branch: the destination number and body, with the status, timestamps and
 * failure reason of its delivery.
 */
using QuavoBex.Sales.Core.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class PostSMSDto
    {
        [Required]
        public int BranchID { get; set; }
        public int? SystemID { get; set; }

        /// <summary>
        /// The number is required; DataType(PhoneNumber) is only a display hint and does not check
        /// the format.
        /// </summary>
        [Required]
        [DataType(DataType.PhoneNumber)]
        public string ToNumber { get; set; }
        
        [Required]
        public string Body { get; set; }
        public MessageStatus? Status { get; set; }
        public DateTime? TimeRecevied { get; set; }
        public DateTime? TimeSent { get; set; }
        public string FailureReason { get; set; }
        public bool? IsVerificationEmail { get; set; } = false;

    }
}
