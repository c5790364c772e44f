/*
 * Maps feedback answers to table C_OrderFeedbackQuestionairreResponses, with one row for each
 * answered question.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A customer's answer to one order-feedback question.
    /// </summary>
    [Table("C_OrderFeedbackQuestionairreResponses")]
    public class OrderFeedbackQuestionairreResponse : BaseModel
    {
        [Key]
        public int ResponseID { get; set; }
        public int FeedbackID { get; set; }
        public int QuestionairreID { get; set; }
        public string Answer { get; set; }

        /// <summary>
        /// Joins through FeedbackID and pairs with
        /// CustomersFeedback.OrderFeedbackQuestionairreResponses, so one feedback holds all its
        /// answers.
        /// </summary>
        [ForeignKey("FeedbackID"), InverseProperty("OrderFeedbackQuestionairreResponses")]
        public virtual CustomersFeedback CustomersFeedback { get; set; }
    }
}
