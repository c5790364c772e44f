/*
 * Byte log verbosity from None at 0 up to Debug at 3.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum LogLevel : byte
	{
		None = 0,
		Minimal = 1,
		Normal = 2,
		Debug = 3,
	}

}
