/*
 * Nutrition entry names Servings, Kcal and Kj, numbered 0 to 2.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum NutritionalItemName
	{
		Servings,
		Kcal,
		Kj
	}
}
