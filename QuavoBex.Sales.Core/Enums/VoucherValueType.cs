/*
 * Voucher value kinds with fixed numbers 0 to 2: percentage, amount, product.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum VoucherValueType
	{
		Percentage = 0, FixedAmount = 1, Product = 2
	}
}
