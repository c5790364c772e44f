/*
 * Byte log levels 1 to 3; Info is an alias sharing Normal's value 2.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum LogAs : byte
	{
		Minimal = 1,
		Normal = 2,
		Debug = 3,
		Info = Normal,
	}

}
