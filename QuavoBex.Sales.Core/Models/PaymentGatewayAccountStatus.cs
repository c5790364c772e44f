/*
 * Gateway account mode: Test is 0 and the default, Live is 1.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum PaymentGatewayAccountStatus
	{
		Test,
		Live
	}
}
