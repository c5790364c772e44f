/*
 * Menu item availability; Available is 0, so it is the default.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum MenuItemStatus
	{
		Available,
		Unavailable,
		ComingSoon
	}
}
