/*
 * A feedback question with its deletion flag and the rating a customer gave it.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class OrderFeedbackQuestionsDto : BaseDto
    {
        public int QuestionairreID { get; set; }
        public string Question { get; set; }
        public bool? Deleted { get; set; }

        // not a database table property
        public int Rating { get; set; }
    }
}
