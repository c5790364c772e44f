/*
 * Location accuracy levels; Default is 0, then Lowest through Best ascending.
 */
namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public enum GeoCoordsAccuracy
	{
		Default,
		Lowest,
		Low,
		Medium,
		High,
		Best
	}
}
