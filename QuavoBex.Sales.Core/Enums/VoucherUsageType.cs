/*
 * Whether a voucher can be used once (0) or repeatedly (1).
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum VoucherUsageType
	{
		Once,
		MultipleTime,
	}
}
