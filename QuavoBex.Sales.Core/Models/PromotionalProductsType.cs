/*
 * Byte promo kinds; Undefined aliases None, so both are 0.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum PromotionalProductsType : byte
	{
		None,
		SpinToWin,
		FreeProductOnRegistration,
		PromoBoughtProduct,
		Undefined = None,
	}
}
