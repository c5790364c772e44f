/*
 * Backs a page that shows a payment approval web page and reacts when it reaches a fixed return
 * address. InitCode receives the approval URL and stores it in ApprovalUrl, whose change
 * notification lets a bound view load it. The view reports each finished navigation through
 * CmdOnNavigationComplete. A URL starting with the return prefix marks the page busy, fires the
 * bag service's post callback and goes back; Dispose also navigates back.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class PaypalApprovalPageViewModel : BaseViewModel<string>, IPaymentAuthorizeViewModel, IDisposable
    {
        private string _approvalUrl;
        private IBagService _bagService;
        public PaypalApprovalPageViewModel(INavService navService, IDialogService dialogService,
            ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService, IBagService bagService) : base(navService, dialogService,
            loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
        }

        protected override async Task InitCode(string approvalUrl)
        {
            ApprovalUrl = approvalUrl;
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
        /// <summary>
        /// The command is built on first access and cached in the backing property, so every later
        /// binding gets the same instance.
        /// </summary>
        public Command CmdOnNavigationComplete => _cmdOnNavigationComplete ?? (_cmdOnNavigationComplete = new Command<string>(async (url) => await NavigationCompleteHandler(url)));
        private Command _cmdOnNavigationComplete { get; set; }
        private async Task NavigationCompleteHandler(string url)
        {
            // Only a prefix is compared, so a return address carrying extra path or query text
            // still matches; any other page is ignored.
            if (url.StartsWith("https://www.example.com"))
            {
                // Busy is set before the callback and navigation and is not cleared here.
                IsBusy = true;
                _bagService.OnPostBag.Invoke();
                await _navService.GoBack();
            }
        }

        public void Dispose()
        {
            _navService.GoBack(true);
        }
    }
}
