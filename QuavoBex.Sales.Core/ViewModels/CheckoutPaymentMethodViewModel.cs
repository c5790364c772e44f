/*
 * Checkout payment-method view model that passes its five injected services straight to
 * BaseViewModel and adds no state or behaviour of its own.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;


namespace QuavoBex.Sales.Core.ViewModels
{
    public class CheckoutPaymentMethodViewModel : BaseViewModel
    {
        /// <summary>
        /// Each dependency goes to the base constructor unchanged, and this class keeps none of
        /// them.
        /// </summary>
        public CheckoutPaymentMethodViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService
        ) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService) 
        {

        }


        /// <summary>
        /// The body is empty, so the returned task is already complete when the call returns.
        /// </summary>
        protected override async Task InitCode()
        {

        }
    }
}
