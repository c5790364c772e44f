/*
 * Holds one address string for each of four services; nothing here checks or joins them.
 */
using System.ComponentModel.Design.Serialization;
using System.Dynamic;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Classes
{
	public class ServicesURLS
	{
		public string MessagingService { get; set; }
		public string RalbefenService { get; set; }
		public string PostCodeService { get; set; }
		public string ImageService { get; set; }
	}
}
