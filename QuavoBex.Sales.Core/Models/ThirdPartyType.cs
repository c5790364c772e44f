/*
 * Third-party platforms, numbered 0 to 7; Flyt is the default.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum ThirdPartyType
	{
		Flyt,
		Deliveroo,
		UberEats,
		Deliverect,
		Easyfood,
		HungryPanda,
		ThreeSSSK,
		ThreeSOO
	}
}
