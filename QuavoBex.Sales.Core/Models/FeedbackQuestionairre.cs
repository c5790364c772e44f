/*
 * Entity for S_FeedbackQuestionairre holding one question text that may belong to a feedback type.
 * It carries creator and modifier IDs with timestamps and a nullable Deleted flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_FeedbackQuestionairre")]
    public class FeedbackQuestionairre : BaseModel
    {
        [Key]

        public int QuestionairreID { get; set; }
        public string Question { get; set; }
        public int? FeedbackTypeID { get; set; }

        public int? CreatedBy { get; set; }
        public DateTime? Createddatetime { get; set; }

        public int? ModifiedBy { get; set; }
        public DateTime? Modifieddatetime { get; set; }
        public bool? Deleted { get; set; }

        /// <summary>
        /// This is the other end of FeedbackTypes.FeedbackQuestionairres. A null FeedbackTypeID
        /// leaves the question attached to no type.
        /// </summary>
        [ForeignKey("FeedbackTypeID")]
        public FeedbackTypes FeedbackTypes { get; set; }
    }
}
