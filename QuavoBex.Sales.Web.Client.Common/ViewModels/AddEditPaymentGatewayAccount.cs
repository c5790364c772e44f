/*
 * Drives the add/edit page for a payment gateway account. InitCode starts from a blank account, or
 * loads the stored account when paymentGatewayAccountID is positive, and the same ID later makes
 * Save update rather than insert. Saving stays disabled from initialisation until
 * CreateCheckoutURL produces a test checkout URL for the account. A successful save returns to
 * /PaymentGatewayAccountsManagement, and a failure shows the service's message in the alert
 * fields.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditPaymentGatewayAccount : BaseViewModel
    {
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;
        private NavigationManager _navigationManager;
        public AddEditPaymentGatewayAccount(INavService navService,
           IDialogService dialogService,
           ILoggingApiService loggingApiService,
           IConfigurationDataService configurationDataService,
           ILocalStorageService localStorageService,
            IWebConfigurationDataService webConfigurationDataService, Globals globals,NavigationManager navigationManager)
           : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            this._webConfigurationDataService = webConfigurationDataService;
            this._globals = globals;
            _navigationManager = navigationManager;
        }

        /// <summary>
        /// The setter raises a change notification, so bound UI refreshes when InitCode swaps in a
        /// new or loaded account.
        /// </summary>
        private PaymentGatewayAccount _paymentGatewayAccount = new PaymentGatewayAccount();
        /// <summary>
        /// paymentGatewayAccount property
        /// </summary>
        public PaymentGatewayAccount PaymentGatewayAccount
        {
            get { return _paymentGatewayAccount; }
            set
            {
                _paymentGatewayAccount = value;
                OnPropertyChanged("PaymentGatewayAccount");
            }
        }

        /// <summary>
        /// A positive value means an existing account: InitCode loads it and Save updates it. Zero
        /// or less means a new account that Save inserts.
        /// </summary>
        public int paymentGatewayAccountID { get; set; }
        /// <summary>
        /// Will initialize data needed to be displayed on UI
        /// Called first by UI component from OnInitializedAsync
        /// </summary>
        /// <returns></returns>
        protected override async Task InitCode()
        {
            IsBusy = true;
            // The save button starts disabled on every load and is enabled only by a test in
            // CreateCheckoutURL that returns a URL.
            DisableSaveBtn = true;
            PaymentGatewayAccount = new PaymentGatewayAccount();
            if (paymentGatewayAccountID > 0)
            {
                PaymentGatewayAccount = await this._webConfigurationDataService.GetPaymentGatewayAccountByID(paymentGatewayAccountID);
            }
            IsBusy = false;
        }
        public async Task Save()
        {
            IsBusy = true;
            KeyValuePair<bool, string> result = new KeyValuePair<bool, string>();
            if (paymentGatewayAccountID > 0)
            {
                result = await _webConfigurationDataService.UpdatePaymentGatewayAccount(PaymentGatewayAccount);
            }
            else
            {
                // New accounts get the current system and are stored unarchived. Updates send the
                // account as loaded and edited, without touching these fields.
                PaymentGatewayAccount.SystemID = _globals.SystemID; ;
                PaymentGatewayAccount.IsArchived = false;
                result = await _webConfigurationDataService.InsertPaymentGatewayAccount(PaymentGatewayAccount);
            }
            if (result.Key)
            {
                ShowAlert = true;
                AlertContent = "saved";
                AlertClass = "alert-success";
                // The success alert is set just before navigating away to the accounts list.
                _navigationManager.NavigateTo("/PaymentGatewayAccountsManagement", false);
            }
            else
            {
                // On failure the service's message is shown and the page stays open for
                // correction.
                ShowAlert = true;
                AlertContent = result.Value;
                AlertClass = "alert-danger";
            }
            IsBusy = false;
        }

        /// <summary>
        /// Archives by the page's ID only; this method does not set a busy flag, check a result or
        /// navigate.
        /// </summary>
        public async Task ArchivePaymentGatewayAccount()
        {
            await _webConfigurationDataService.ArchivePaymentGatewayAccount(paymentGatewayAccountID);
        }
        /// <summary>
        /// To test saved Account
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public async Task CreateCheckoutURL(PaymentGatewayAccount account)
        {
            // Uses IsModelBusy rather than IsBusy, which keeps the test's busy state separate from
            // the page's own.
            IsModelBusy = true;
            CheckoutUrlDto = await _webConfigurationDataService.CreateCheckoutUrlForTest(account);
            // An empty or null Url keeps saving disabled and any non-empty Url enables it, so
            // every new test can turn the button back off.
            if (!string.IsNullOrEmpty(CheckoutUrlDto.Url))
            {
                DisableSaveBtn = false;
            }
            else
            {
                DisableSaveBtn = true;
            }
            IsModelBusy = false;
        }
        public bool IsModelBusy { get; set; }
        public CheckoutUrlDto CheckoutUrlDto { get; set; }
        public bool DisableSaveBtn { get; set; }
    }
}
