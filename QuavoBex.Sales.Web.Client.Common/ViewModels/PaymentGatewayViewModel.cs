/*
 * Manages test checkouts for the system's payment gateway accounts. InitCode resets the modal
 * state, starts a blank account and loads the account list. CreateCheckoutURL asks the service for
 * a test checkout URL for one account and keeps the result for the modal. Unlike its sibling view
 * models, it receives IWebConfigurationDataService directly rather than casting the configuration
 * service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class PaymentGatewayViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private List<PaymentGatewayAccount> _paymentGatewayAccountList;
        private PaymentGatewayAccount _paymentGatewayAccount;

        public PaymentGatewayViewModel(INavService navService, 
            IDialogService dialogService,
            ILoggingApiService loggingApiService, 
            IConfigurationDataService configurationDataService, 
            ILocalStorageService localStorageService,
            IWebConfigurationDataService webConfigurationDataService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = webConfigurationDataService;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            // Resets the modal state so that a reinitialised page starts with it closed and not
            // busy.
            ShowModel = "";
            IsModelBusy = false;
            PaymentGatewayAccount = new PaymentGatewayAccount();
            PaymentGatewayAccountList = await _webConfigurationDataService.GetPaymentGatewayAccountListBySystemID();
            IsBusy = false;
        }

        public async Task CreateCheckoutURL(PaymentGatewayAccount account)
        {
            // IsModelBusy stays true while the request runs. If the request throws, it is not
            // cleared here.
            IsModelBusy = true;
            CheckoutUrlDto = await _webConfigurationDataService.CreateCheckoutUrlForTest(account);
            IsModelBusy = false;

        }

        /// <summary>
        /// The setter raises OnPropertyChanged with the property's name. ShowModel, IsModelBusy and
        /// CheckoutUrlDto are plain auto-properties and raise no change notice.
        /// </summary>
        public List<PaymentGatewayAccount> PaymentGatewayAccountList
        {
            get => _paymentGatewayAccountList;
            set
            {
                _paymentGatewayAccountList = value;
                OnPropertyChanged("PaymentGatewayAccountList");
            }
        }
        public string ShowModel { get; set; }
        public bool IsModelBusy { get; set; }
        public CheckoutUrlDto CheckoutUrlDto { get; set; }
        /// <summary>
        /// InitCode replaces this with a new, empty account each time, and the setter raises the
        /// change notice.
        /// </summary>
        public PaymentGatewayAccount PaymentGatewayAccount
        {
            get => _paymentGatewayAccount;
            set
            {
                _paymentGatewayAccount = value;
                OnPropertyChanged("PaymentGatewayAccount");
            }
        }
    }
}
