/*
 * Delivery channel for a message: email (0) or SMS (1).
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum MessageOption
	{
		Email,
		SMS
	}
}
