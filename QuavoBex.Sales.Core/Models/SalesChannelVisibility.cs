/*
 * Where something shows; the default 0 is both home and shop page.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum SalesChannelVisibility
	{
		HomeAndShopPage, HomePage, ShopPage, Hidden
	}
}
