/*
 * Extends INavService with web navigation: reading a query parameter, a start-page check, system
 * registration, and URL navigation keyed by a BaseViewModel type, optionally with a parameter.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public interface IWebNavigationService : INavService
    {
      string QueryUri(string param);
      Task<bool> SSKStartPage();
      void SetPageRegistrationSystem(int systemID);
      void NavigateToUrl<TVM>()
        where TVM : BaseViewModel;
      void NavigateToUrl<TVM, TParameter>(TParameter parameter)
        where TVM : BaseViewModel;
    }
}
