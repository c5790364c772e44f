/*
 * Loads one customer feedback record for editing, exposes it to a Blazor form through an
 * EditContext, and on Submit validates, stamps and saves it. InitCode must run first. It fills
 * CustomerFeedback and the flags the page reads. Submit then works on that same object, which form
 * edits change in place through the EditContext. The outcome of a save reaches the page only
 * through AlertContent, AlertClass and ShowAlert, not through a return value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class EditCustomerFeedbackViewModel : BaseViewModel<int>
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;
        private readonly NavigationManager _navigationManager;

        public EditCustomerFeedbackViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals, NavigationManager navigationManager)
                : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The injected configuration service is cast to the web-specific interface; if the
            // instance does not implement it, construction throws InvalidCastException.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
            _navigationManager = navigationManager;
            // _localStorageService is not declared in this class, so this sets the inherited
            // field.
            _localStorageService = localStorageService;
        }        
        public int FeedbackID { get; set; }
        public EditContext EditContext { get; set; }
        public ObservableCollection<string> InvalidFields { get; set; }
        public CustomerFeedbackDto CustomerFeedback { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public bool ShowAlert { get; set; }
        /// <summary>
        /// True when the loaded record's Status is Closed, so the page can lock the form.
        /// </summary>
        public bool CanNotEdit { get; set; }
        public bool IsOrderFeedback { get; set; }

        protected override async Task InitCode(int FeedbackID)
        {
            IsBusy = true;
            this.FeedbackID = FeedbackID;
            ShowAlert = false;
            CanNotEdit = false;
            IsOrderFeedback = false;
            // The whole record is replaced on each init, which is why the flags above are reset
            // before it is read.
            CustomerFeedback = await _webConfigurationDataService.GetCustomerFeedbackByID(FeedbackID);
            // A null FeedbackBehaiourID is compared as 0 through GetValueOrDefault.
            if(CustomerFeedback.FeedbackBehaiourID.GetValueOrDefault() == (int)FeedbackBehaviour.OrderFeedback)
            {
                IsOrderFeedback = true;
            }
            EditContext = new EditContext(CustomerFeedback);

            // Status is held as text and compared with the enum member's name, so the match is
            // exact and case-sensitive.
            if (CustomerFeedback.Status == CustomersFeedbackStatus.Closed.ToString())
            {
                CanNotEdit = true;
            }
            IsBusy = false;
        }        
        public async Task Submit()
        {
            // The user id is read from encrypted local storage before validation and becomes
            // LastUpdatedBy on save.
            int UserID = await _localStorageService.GetEncryptedData<int>(DataName.UserId);
            // A fresh list on each call keeps messages from an earlier submit from lingering.
            InvalidFields = new ObservableCollection<string>();

            if (CustomerFeedback.GenerateVoucher)
            {
                // When a voucher is requested, a missing value or one of 0 or below blocks the
                // save; no other field is checked here.
                if(CustomerFeedback.VoucherValue == null || CustomerFeedback.VoucherValue <= 0)
                {
                    InvalidFields.Add("Voucher value is required!");
                }
            }


            if(InvalidFields.Count == 0)
            {
                CustomerFeedback.LastUpdatedBy = UserID;
                // Enum.Parse turns the Status text into its enum value, which is then narrowed to
                // byte for StatusID; text that is not a member name throws ArgumentException.
                CustomerFeedback.StatusID = (byte)(int)Enum.Parse(typeof(CustomersFeedbackStatus), CustomerFeedback.Status);

                if (CustomerFeedback.GenerateVoucher)
                {
                    // The marker line is prepended only once. Notes "Called customer" become "You
                    // have sent a voucher to this customer\nCalled customer", and a later save
                    // finds the marker and keeps them. Null notes become the marker plus a
                    // newline.
                    if(!string.IsNullOrEmpty(CustomerFeedback.InternalNotes)
                        && CustomerFeedback.InternalNotes.Contains("You have sent a voucher to this customer"))
                    {
                        CustomerFeedback.InternalNotes = CustomerFeedback.InternalNotes;
                    }
                    else
                    {
                        CustomerFeedback.InternalNotes = "You have sent a voucher to this customer\n" + CustomerFeedback.InternalNotes;
                    }
                }
               

                // The service returns a bool; false gives the generic danger alert.
                if (await _webConfigurationDataService.UpdateCustomerFeedback(CustomerFeedback))
                {
                    AlertContent = "Feedback Updated Successfully";
                    ShowAlert = true;
                    AlertClass = "alert-success";
                }
                else
                {
                    AlertContent = "Oops! Something went wrong.";
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                }
            }
        }
    }
}
