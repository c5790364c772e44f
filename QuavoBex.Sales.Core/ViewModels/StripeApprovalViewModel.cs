/*
 * Runs a payment approval page. InitCode takes an order whose authorization response carries a
 * next-step URL and exposes it as ApprovalUrl for the view to load. The navigation-complete
 * command compares each loaded URL with the orders API success-payment address. On the first match
 * it passes the order to the bag service's completion callback and goes back. Dispose goes back
 * only when no success was seen. The success counter is static, so every instance shares it, and
 * each InitCode resets it.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class StripeApprovalViewModel : BaseViewModel<Order>, IPaymentAuthorizeViewModel, IDisposable
    {
        private Order _order;
        private string _approvalUrl;
        private IBagService _bagService;
        private Globals _globals;

        public StripeApprovalViewModel(
            INavService navService
            , IDialogService dialogService
            , ILoggingApiService loggingApiService
            , IConfigurationDataService configurationDataService
            , ILocalStorageService localStorageService
            , IBagService bagService
            , Globals globals)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
            _globals = globals;
        }

        protected override async Task InitCode(Order order)
        {
            // Throws before any state is set if the response is null or its URL is null or empty.
            if (string.IsNullOrEmpty(order.AuthorizePaymentResponse?.NextStepUrl))
            {
                throw new Exception("Authorization url isn't valid!");
            }

            ApprovalUrl = order.AuthorizePaymentResponse.NextStepUrl;
            _order = order;

            successCounter = 0;
        }
        public string ApprovalUrl
        {
            get => _approvalUrl;
            set
            {
                _approvalUrl = value;
                OnPropertyChanged(nameof(ApprovalUrl));
            }
        }


        private async Task NavigationCompleteHandler(string url)
        {
            // For example, system ID 5 gives "/api/System/5/Orders/SuccessPayment". Because that
            // path starts with a slash, it replaces any path already on the base URL.
            var successfulPymentPage = new Uri(_globals.OrdersApiBaseUrl, $"/api/System/{_globals.SystemID.ToString()}/Orders/SuccessPayment");
            // This is a prefix match, so a success URL that carries a query string still counts.
            if (url.StartsWith($"{successfulPymentPage}"))
            {
                IsBusy = true;
                successCounter++;
                // Completion runs only for the first matching load. Later loads of the success
                // page still trigger GoBack.
                if (successCounter == 1)
                {
                    _bagService.CompleteOrderPayment.Invoke(_order);
                }

                await _navService.GoBack(false);
            }         
        }
        static byte successCounter = 0;

        public void Dispose()
        {
            // Leaving the page before any success navigates back.
            if (successCounter < 1)
            {
                _navService.GoBack(true);
            }
        }

        public Command CmdOnNavigationComplete => _cmdOnNavigationComplete ?? (_cmdOnNavigationComplete =
            new Command<string>(async (url) =>
            {
                await NavigationCompleteHandler(url);
            }));

        private Command _cmdOnNavigationComplete { get; set; }
    }
}
