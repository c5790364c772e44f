/*
 * Runtime environment kind: App is 0 and the default, Web 1.
 */
namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public enum EnvironmentType
	{
		App, Web
	}
}
