/*
 * Custom status code enum; its one member has the value 801.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum CustomeStatusCode
	{
		SqlPrimaryKeyViolation = 801,
	}
}
