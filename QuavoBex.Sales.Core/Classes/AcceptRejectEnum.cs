/*
 * Byte-backed states: pending, rejected by till or server, or accepted by till.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum AcceptRejectEnum : byte
	{
		Pending = 0,
		RejectedByTill = 1,
		RejectedByServer = 2,
		AcceptedByTill = 3
	}
}
