using System;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Classes
{
	/// <summary>
	/// Pairs a target page's view model type with the argument that page expects.
	/// </summary>
	public class PageRedirect
	{
		/// <summary>
		/// the view model type of the page to redirect to
		/// </summary>
		public Type PageViewModel { get; set; }

		/// <summary>
		/// the parameter this page expects
		/// </summary>
		public object Parameter { get; set; }
	}
}
