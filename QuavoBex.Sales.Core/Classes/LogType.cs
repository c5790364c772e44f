/*
 * Byte flag telling whether a log entry is an error (0) or an event (1).
 */
using System.Net.Security;

namespace QuavoBex.Sales.Core.Classes
{
	public enum LogType : byte
	{
		Error = 0,
		Event = 1
	}
}
