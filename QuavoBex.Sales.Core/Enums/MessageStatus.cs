/*
 * Sent, Pending and Retrying are 0 to 2; failures jump to 10 and 11.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum MessageStatus
	{
		Sent,
		Pending,
		Retrying,
		FailedToSend = 10,
		FatalError = 11
	}
}
