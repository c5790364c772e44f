/*
 * Feedback progress states, numbered 0 to 2 from new to closed.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum CustomersFeedbackStatus
	{
		New = 0,
		Processing = 1,
		Closed = 2
	}
}
