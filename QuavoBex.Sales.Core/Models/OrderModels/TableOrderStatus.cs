/*
 * Table order progress steps, numbered 0 to 2 in declared order.
 */
namespace QuavoBex.Sales.Core.Models.OrderModels
{
	public enum TableOrderStatus
	{
		OrderCreated,
		OrderSentToRalbeFen,
		OrderPlacedOnTill
	}
}
