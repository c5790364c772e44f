/*
 * Opens URIs, reports whether on iOS, and launches links with a deep URI.
 */
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public interface IBrowserService
	{
		Task OpenAsync(string Uri, int LaunchMode, int TitleMode);

		bool IsIOS();

		Task LaunchLink(string uri , string deepUri);
	}
}
