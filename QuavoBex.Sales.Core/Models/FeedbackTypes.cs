/*
 * Entity for S_FeedbackTypes naming one kind of feedback together with an email target, a minutes
 * setting and a behaviour ID. It also owns the questions asked for that type. Audit columns and a
 * nullable Deleted flag match those on FeedbackQuestionairre.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_FeedbackTypes")]
    public class FeedbackTypes : BaseModel
    {
        /// <summary>
        /// An empty set means a new type can have questions added before it is saved, without a
        /// null check.
        /// </summary>
        public FeedbackTypes()
        {
            FeedbackQuestionairres= new HashSet<FeedbackQuestionairre>();
        }
        [Key]
        public int FeedbackTypeID { get; set; }
        public string FeedbackType { get; set; }
        public string EmailTo { get; set; }

        public int? CreatedBy { get; set; }
        public DateTime? Createddatetime { get; set; }

        public int? ModifiedBy { get; set; }
        public DateTime? Modifieddatetime { get; set; }
        public bool? Deleted { get; set; }
        public int? SendEmailMins { get; set; }
        public int? FeedbackBehaiourID { get; set; }

        /// <summary>
        /// NotMapped display text that sits in memory next to the stored FeedbackBehaiourID and is
        /// never persisted.
        /// </summary>
        [NotMapped]
        public string FeedbackBehaiour { get; set; }


        /// <summary>
        /// Matches the FeedbackTypes navigation on FeedbackQuestionairre, which is keyed by
        /// FeedbackTypeID.
        /// </summary>
        [InverseProperty("FeedbackTypes")]
        public virtual ICollection<FeedbackQuestionairre> FeedbackQuestionairres { get; set; }
    }
}
