/*
 * A view model that passes the standard services to its base class and adds no behaviour of its
 * own.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;


namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class TextResourceViewModel : BaseViewModel
    {
        #region Constructor

        /// <summary>
        /// Each service goes to the base constructor in the same order, and this class stores none
        /// of them.
        /// </summary>
        public TextResourceViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) :
            base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        #endregion Constructor

        #region MethodImpl

        /// <summary>
        /// The body is empty, so the returned task completes at once and no state is set up.
        /// </summary>
        protected override async Task InitCode()
        {
        }

        #endregion MethodImpl
    }
}
