/*
 * Discount kinds; Voucher is 0, so a default value means Voucher, not None.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum DiscountUiEnum
	{
		Voucher,
		Stamps,
		Points,
		StorePromotion,
		None,
		FreeProduct
	}
}
