/*
 * Backs a checkout popup that loads a prepared checkout page and watches its navigations for order
 * or gift card payment results. InitCode takes a CheckoutUrlDto, exposes its Url through
 * ApprovalUrl for the view, keeps the dto and resets the shared success counter. Each finished
 * navigation runs NavigationCompleteHandler, which builds four result addresses from the Globals
 * base URLs and system id and matches the reported URL by prefix. A success result fires the
 * matching bag service callback once and hides the popup. A failure result hides it and shows a
 * message.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class PrebuildCheckoutPageViewModel : BaseViewModel<CheckoutUrlDto>, IPaymentAuthorizeViewModel
    {
        IAccountService _accountService;
        CheckoutUrlDto checkoutUrlDto;
        private string _approvalUrl;
        Globals _globals;
        IBagService _bagService;
        /// <summary>
        /// Static, so one count is shared by every instance; it counts success redirects seen since
        /// the last InitCode.
        /// </summary>
        private static byte successCounter;
        public PrebuildCheckoutPageViewModel(INavService navService, IDialogService dialogService,
            ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService, Globals globals, IBagService bagService, IAccountService accountService) : base(navService, dialogService,
            loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            _bagService = bagService;
            _accountService = accountService;
        }
        public string ApprovalUrl
        {
            get { return _approvalUrl; }
            set
            {
                _approvalUrl = value;
                OnPropertyChanged(nameof(ApprovalUrl));
            }
        }

        protected override async Task InitCode(CheckoutUrlDto parameter)
        {
            ApprovalUrl = parameter.Url;
            checkoutUrlDto = parameter;
            // Resetting here lets a new checkout invoke its success callback again.
            successCounter=0;
        }
        public Command CmdOnNavigationComplete => _cmdOnNavigationComplete ?? (_cmdOnNavigationComplete = new Command<string>(async (url) => await NavigationCompleteHandler(url)));
        private Command _cmdOnNavigationComplete { get; set; }
        private async Task NavigationCompleteHandler(string url)
        {
            Uri SuccessUrl = new Uri(_globals.OrdersApiBaseUrl, $"/api/System/{_globals.SystemID}/Orders/3sposSuccessOrderPayment");
            Uri FailedUrl = new Uri(_globals.OrdersApiBaseUrl, $"/api/System/{_globals.SystemID}/Orders/3sposFaliureOrderPayment");
            Uri buyGiftCardSuccessUrl = new Uri(_globals.SalesConfigurationApiBaseUrl, $"/api/System/{_globals.SystemID}/GiftCard/3sposSuccessGiftCardPayment");
            Uri buyGiftCardFailedUrl = new Uri(_globals.SalesConfigurationApiBaseUrl, $"/api/System/{_globals.SystemID}/GiftCard/3sposFaliureGiftCardPayment");
            // The Uri is interpolated as its string form; a prefix match accepts any query the
            // page appends.
            if (url.StartsWith($"{SuccessUrl}"))
            {
                try
                {
                    IsBusy = true;
                    successCounter++;
                    _loggingApiService.TrackEvent(LogAs.Info, $"prebuild checkout success URL called {successCounter} time(s), for customer Id : {_accountService?.Customer?.CustomerID}");
                    // The first success redirect moves the count from 0 to 1 and runs the
                    // callback. A repeated load of the same page gives 2 and is only logged.
                    if (successCounter == 1)
                    {
                        _loggingApiService.TrackEvent(LogAs.Info,
                       $"prebuild checkout success invoked {successCounter} time(s), for customer Id : {_accountService?.Customer?.CustomerID}");
                        _bagService.SuccessCheckout?.Invoke();
                        await _navService.HidePopup();
                    }

                }
                catch (Exception ex)
                {
                    // Errors from the callback or HidePopup are logged and not rethrown, and busy
                    // stays set.
                    _loggingApiService.TrackError($"prebuild checkout exception for customer Id = {_accountService?.Customer?.CustomerID} : {ex.StackTrace}", ex);
                }
            }
            else if (url.StartsWith($"{FailedUrl}"))
            {
                // Failure leaves the counter unchanged.
                _loggingApiService.TrackEvent(LogAs.Info, $"prebuild checkout failed for customer Id : {_accountService?.Customer?.CustomerID}");
                await _navService.HidePopup();
                await _dialogService.ShowMessageBox("Payment is not completed!", "Payment");
            }
            // This chain is checked apart from the order chain. It shares the counter, so after an
            // order success a gift card success only logs until the next InitCode.
            if (url.StartsWith($"{buyGiftCardSuccessUrl}"))
            {
                try
                {
                    IsBusy = true;
                    successCounter++;
                    _loggingApiService.TrackEvent(LogAs.Info, $"prebuild giftcard checkout success URL called {successCounter} time(s), for customer Id : {_accountService?.Customer?.CustomerID}");
                    if (successCounter == 1)
                    {
                        _loggingApiService.TrackEvent(LogAs.Info,
                       $"prebuild giftcard checkout success invoked {successCounter} time(s), for customer Id : {_accountService?.Customer?.CustomerID}");
                        // Hide runs only after the callback returns.
                        _bagService.SuccessGiftCardCheckout?.Invoke();
                        await _navService.HidePopup();
                    }

                }
                catch (Exception ex)
                {
                    _loggingApiService.TrackError($"prebuild giftcard checkout exception for customer Id = {_accountService?.Customer?.CustomerID} : {ex.StackTrace}", ex);
                }
            }
            else if (url.StartsWith($"{buyGiftCardFailedUrl}"))
            {
                // Shows the same message as an order failure.
                _loggingApiService.TrackEvent(LogAs.Info, $"prebuild giftcard checkout failed for customer Id : {_accountService?.Customer?.CustomerID}");
                await _navService.HidePopup();
                await _dialogService.ShowMessageBox("Payment is not completed!", "Payment");
            }
        }
    }
}
