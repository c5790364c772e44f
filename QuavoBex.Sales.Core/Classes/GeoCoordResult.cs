/*
 * Result codes for a location request; Success is zero, the others run 1 to 6.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum GeoCoordResult
	{
		Success = 0,
		FeatureNotSupported,
		FeatureNotEnabled,
		PermissionDenied,
		NoLocationReturned,
		UnknownException,
		Error,
	}
}
