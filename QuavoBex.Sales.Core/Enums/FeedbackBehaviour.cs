/*
 * Feedback kinds starting at 1, so zero matches no member.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum FeedbackBehaviour
	{
		GeneralFeedback = 1,
		OrderFeedback = 2
	}
}
