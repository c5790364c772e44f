/*
 * Implements ITextResourceService for the web client. It keeps the configuration service passed to
 * its constructor and exposes it read-only. GetTextResources completes at once and leaves the
 * given view model unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebTextResourceService : ITextResourceService
    {
        /// <summary>
        /// Set only in the constructor; there is no setter, so the instance keeps the same service
        /// for its lifetime.
        /// </summary>
        private IWebConfigurationDataService _webConfigurationDataService;
        public IWebConfigurationDataService WebConfigurationDataService
        {
            get { return _webConfigurationDataService; }
        }

        public WebTextResourceService(IWebConfigurationDataService webConfigurationDataService)
        {
            _webConfigurationDataService = webConfigurationDataService;
        }

        public async Task GetTextResources(BasicViewModel basicViewModel)
        {
        }
    }
}
