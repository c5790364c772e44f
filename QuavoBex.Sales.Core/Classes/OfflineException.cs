/*
 * Marker exception type with no members beyond those inherited from Exception.
 */
using System;
using System.Net.Security;

namespace QuavoBex.Sales.Core.Classes
{
	public class OfflineException : Exception
	{
	}
}
