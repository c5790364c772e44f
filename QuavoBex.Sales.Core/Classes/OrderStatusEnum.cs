/*
 * Byte order states; waiting is zero, so a default value reads as waiting.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum OrderStatusEnum : byte
	{
		waiting = 0,
		failed = 1,
		succeeded = 2,
		in_kitchen = 3,
		ready_for_collection = 4,
		collected = 5
	}
}
