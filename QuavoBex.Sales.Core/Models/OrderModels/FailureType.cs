/*
 * Reasons an order can fail, numbered 0 to 6 in declared order.
 */
namespace QuavoBex.Sales.Core.Models.OrderModels
{
	public enum FailureType
	{
		Payment,
		OrderCreation,
		OrderChargesCalculations,
		BranchClosed,
		LittlePaymentAmount,
		OrderValidation,
		OrderExpiredOrCompleted
	}
}
