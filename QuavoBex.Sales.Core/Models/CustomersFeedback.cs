/*
 * Entity for S_CustomersFeedback that holds one customer enquiry with optional order details,
 * internal and response notes, a status byte and an average rating. It links to branch, customer
 * and system and owns the questionnaire responses given for this feedback. Two NotMapped IDs
 * travel with the object in memory and are never stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_CustomersFeedback")]
   public class CustomersFeedback : BaseModel
    {
        /// <summary>
        /// Starting with an empty HashSet lets code add responses to a newly created feedback
        /// without a null check.
        /// </summary>
        public CustomersFeedback()
        {
            OrderFeedbackQuestionairreResponses = new HashSet<OrderFeedbackQuestionairreResponse>();
        }
        [Key]
        public int FeedbackID { get; set; }
        public int FeedbackTypeID { get; set; }
        public int CustomerID { get; set; }

        public int? OrderID { get; set; }
        public DateTime? OrderDate { get; set; }
        public int? BranchID { get; set; }
        public string CustomerEnquiry { get; set; }

        public DateTime EnquiryDate { get; set; }
        public string InternalNotes { get; set; }
        public string ResponseNotes { get; set; }

        public int? LastUpdatedBy { get; set; }

        public DateTime? LastUpdatedAt { get; set; }
        public byte StatusID { get; set; }
        /// <summary>
        /// The money column type fixes four decimal places in SQL Server, so values with more
        /// decimals are rounded on save.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal? OrderValue { get; set; }
        public decimal? AvgRating { get; set; }

        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }
        [ForeignKey("CustomerID")]
        public virtual Customer Customer { get; set; }
        /// <summary>
        /// SystemID is not declared in this class, so the key this attribute names comes from the
        /// base type.
        /// </summary>
        [ForeignKey("SystemID")]
        public virtual PosSystem System { get; set; }


        /// <summary>
        /// Paired with a CustomersFeedback navigation on OrderFeedbackQuestionairreResponse, so
        /// each response row points back to one feedback.
        /// </summary>
        [InverseProperty("CustomersFeedback")]
        public virtual ICollection<OrderFeedbackQuestionairreResponse> OrderFeedbackQuestionairreResponses { get; set; }

        /// <summary>
        /// NotificationID and FeedbackBehaviourID are NotMapped, so they are lost when an entity is
        /// reloaded from the database.
        /// </summary>
        [NotMapped]
        public int? NotificationID { get; set; }
        [NotMapped]
        public int? FeedbackBehaviourID { get; set; }
    }
}
