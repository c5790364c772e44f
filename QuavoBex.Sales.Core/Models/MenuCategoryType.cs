using System;

namespace QuavoBex.Sales.Core.Models
{
	/// <summary>
	/// Enum defines menu category status
	/// </summary>
	public enum MenuCategoryType
	{
		/// <summary>
		/// Hidden is 0, so a default category is hidden.
		/// </summary>
		Hidden,
		Shown,
		ALaCarte,
		AllYouCanEatHot,
		AllYouCanEatCold,
		ALaCarteHalfPrice
	}
}
