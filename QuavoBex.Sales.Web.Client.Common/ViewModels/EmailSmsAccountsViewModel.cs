/*
 * Manages the email and SMS sending accounts of the current system on one tabbed page. A
 * selectedIndex of 0 means the email tab and any other value the SMS tab. InitCode loads the
 * branch list, derives BranchIDs from it, loads both account lists for those ids and fills each
 * account's BranchName from the branches. Most handlers branch on selectedIndex and act on the
 * matching editing object, emailAccount or smsAccount, which OnAddEditButtonClick wraps in its own
 * EditContext. Validation fills the invalid-field list of the active tab, and SaveEmail, SaveSms
 * and OpenTestModel go ahead only when that list is empty.
 */
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Core.Models.Messaging;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class EmailSmsAccountsViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;

        public EmailSmsAccountsViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals)
                : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not implement the
            // web-specific interface.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            // Supplies the SystemID stamped on every account before it is saved.
            _globals = globals;
        }

        /// <summary>
        /// These show the add/edit panel of each tab. OnAddEditButtonClick sets them;
        /// OnAddEditCloseClick or a successful save clears them.
        /// </summary>
        public bool ShowEmailAddEditPart { get; set; }
        public bool ShowSmsAddEditPart { get; set; }
        /// <summary>
        /// These cover only the save of the matching panel and are separate from the page-wide
        /// IsBusy.
        /// </summary>
        public bool IsAddUpdatePartBusy { get; set; }
        public bool IsSmsAddUpdatePartBusy { get; set; }
        public bool ShowAlert { get; set; }
        public bool SmsShowAlert { get; set; }
        public string SmsAlertContent { get; set; }
        public string AlertContent { get; set; }
        public string SmsAlertClass { get; set; }
        public string AlertClass { get; set; }
        public EditContext EmailEditContext { get; set; }
        public EditContext SmsEditContext { get; set; }
        public ObservableCollection<string> EmailInvalidFields { get; set; }
        public ObservableCollection<string> SmsInvalidFields { get; set; }
        public List<Branch> Branchs { get; set; }
        /// <summary>
        /// Ids of Branchs. They are passed to every account list load and copied to ArchivedBranchs
        /// when all branches are chosen.
        /// </summary>
        public List<int> BranchIDs { get; set; }
        public List<EmailAccount> EmailAccounts { get; set; }
        public List<SmsAccount> SmsAccounts { get; set; }
        public EmailAccount emailAccount { get; set; }
        public SmsAccount smsAccount { get; set; }
        /// <summary>
        /// The active tab: 0 for email, any other value for SMS.
        /// </summary>
        public int selectedIndex { get; set; }
        /// <summary>
        /// These open the test-send modal of each tab; OpenTestModel sets them and OnCloseModel
        /// clears them.
        /// </summary>
        public bool ShowEmailModel { get; set; }
        public bool ShowSmsModel { get; set; }

        protected override async Task InitCode()
        {
            IsBusy = true;
            ShowAlert = false;
            SmsShowAlert = false;

            ShowEmailAddEditPart = false;
            ShowSmsAddEditPart = false;
            ShowEmailModel = false;
            ShowSmsModel = false;

            selectedIndex = 0;
            EmailAccounts = new List<EmailAccount>();
            emailAccount = new EmailAccount();
            SmsAccounts = new List<SmsAccount>();
            smsAccount = new SmsAccount();
            Branchs = new List<Branch>();

            Branchs = await _webConfigurationDataService.GetBranchNamesBySystemId();
            // A null branch list gives an empty id list, so the account loads still receive a
            // non-null argument.
            BranchIDs = Branchs?.Select(x => x.BranchID)?.ToList() ?? new List<int>();

            EmailAccounts = await _webConfigurationDataService.GetEmailAccountsBySystemID(BranchIDs);
            if (EmailAccounts?.Count > 0)
            {
                foreach (var emailAccount in EmailAccounts)
                {
                    // The condition holds whenever BranchID has a value; accounts with a null
                    // BranchID keep their BranchName as loaded.
                    if (emailAccount.BranchID > 0 || emailAccount.BranchID != null)
                    {
                        // Takes the name of the first branch whose id matches the account's
                        // BranchID.
                        emailAccount.BranchName = Branchs.Where(b => b.BranchID == emailAccount.BranchID).FirstOrDefault().Name;
                    }
                }
            }

            // SMS accounts get the same branch-name fill as email accounts above.
            SmsAccounts = await _webConfigurationDataService.GetSmsAccountsBySystemID(BranchIDs);
            if (SmsAccounts?.Count > 0)
            {
                foreach (var smsAccount in SmsAccounts)
                {
                    if (smsAccount.BranchID > 0 || smsAccount.BranchID != null)
                    {
                        smsAccount.BranchName = Branchs.Where(b => b.BranchID == smsAccount.BranchID).FirstOrDefault().Name;
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// The default accountID of 0 opens an empty new account, and a positive id loads that
        /// account from the service. A new EditContext each time binds the form to the new object,
        /// and the tab's invalid-field list is cleared.
        /// </summary>
        public async Task OnAddEditButtonClick(int accountID = 0)
        {
            if (selectedIndex == 0)
            {
                ShowEmailAddEditPart = true;
                EmailInvalidFields = new ObservableCollection<string>();
                if (accountID > 0)
                {
                    emailAccount = await _webConfigurationDataService.GetEmailAccountsByBranchIDAndSystemID(accountID);
                    EmailEditContext = new EditContext(emailAccount);
                }
                else
                {
                    emailAccount = new EmailAccount();
                    EmailEditContext = new EditContext(emailAccount);
                }
            }
            else
            {
                ShowSmsAddEditPart = true;
                SmsInvalidFields = new ObservableCollection<string>();
                if (accountID > 0)
                {
                    smsAccount = await _webConfigurationDataService.GetSmsAccountsByBranchIDAndSystemID(accountID);
                    SmsEditContext = new EditContext(smsAccount);
                }
                else
                {
                    smsAccount = new SmsAccount();
                    SmsEditContext = new EditContext(smsAccount);
                }
            }
        }

        /// <summary>
        /// The id arrives as text from the branch selector; int.Parse throws FormatException on
        /// non-numeric text.
        /// </summary>
        public void OnBranchChange(string id)
        {
            if (selectedIndex == 0)
            {
                emailAccount.BranchID = int.Parse(id);
            }
            else
            {
                smsAccount.BranchID = int.Parse(id);
            }
        }

        /// <summary>
        /// This only hides the panel; the editing object keeps its values until the next open
        /// replaces it.
        /// </summary>
        public void OnAddEditCloseClick()
        {
            if (selectedIndex == 0)
            {
                ShowEmailAddEditPart = false;
            }
            else
            {
                ShowSmsAddEditPart = false;
            }
        }

        public async Task SaveEmail()
        {
            // Validation checks only the active tab, so EmailInvalidFields is rebuilt here only
            // when selectedIndex is 0.
            Validation();
            ShowAlert = false;
            var exist = false;
            if (EmailInvalidFields.Count == 0)
            {
                IsAddUpdatePartBusy = true;
                var error = false;
                var isSave = false;
                string Msg = "";

                emailAccount.SystemID = _globals.SystemID;

                // Choosing all branches puts the full BranchIDs list in ArchivedBranchs and clears
                // BranchID.
                if (emailAccount.IsAllBranchsSelected)
                {
                    emailAccount.ArchivedBranchs = BranchIDs;
                    emailAccount.BranchID = null;
                }

                // A positive AccountID updates the existing account; otherwise a new one is added
                // after the duplicate check.
                if (emailAccount.AccountID > 0)
                {
                    isSave = await _webConfigurationDataService.UpdateEmailAccount(emailAccount);
                    Msg = "Email Account Updated Successfully";
                }
                else
                {
                    // The duplicate check is per branch, with null when all branches are chosen. A
                    // duplicate is reported by adding a message to EmailInvalidFields, not by an
                    // alert.
                    exist = await _webConfigurationDataService.EmailAccountIsExist(emailAccount.BranchID != null ? (int?)emailAccount.BranchID : null);

                    if (!exist)
                    {
                        isSave = await _webConfigurationDataService.AddNewEmailAccount(emailAccount);
                        Msg = "Email Account Added Successfully";
                    }
                    else
                    {
                        isSave = false;
                        EmailInvalidFields.Add("This account is already exist!");
                    }
                }

                if (isSave)
                {
                    AlertContent = Msg;
                    ShowAlert = true;
                    AlertClass = "alert-success";
                    ShowEmailAddEditPart = false;
                    // Reloads the list and repeats InitCode's name fill. Inside the loop,
                    // emailAccount is the loop variable; the reset after the loop sets the
                    // property.
                    EmailAccounts = await _webConfigurationDataService.GetEmailAccountsBySystemID(BranchIDs);
                    foreach (var emailAccount in EmailAccounts)
                    {
                        if (emailAccount.BranchID > 0 || emailAccount.BranchID != null)
                        {
                            emailAccount.BranchName = Branchs.Where(b => b.BranchID == emailAccount.BranchID).FirstOrDefault().Name;
                        }
                    }
                    emailAccount = new EmailAccount();
                }
                else if (!isSave && !exist)
                {
                    error = true;
                }

                if (error)
                {
                    AlertContent = "Oops! Something went wrong.";
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                }
                IsAddUpdatePartBusy = false;
            }
        }

        /// <summary>
        /// Checks the required fields of the active tab's account and rebuilds that tab's invalid
        /// list from scratch on each call.
        /// </summary>
        public void Validation()
        {
            if (selectedIndex == 0)
            {
                EmailInvalidFields = new ObservableCollection<string>();
                if (string.IsNullOrWhiteSpace(emailAccount.MailUserName))
                {
                    EmailInvalidFields.Add("Mail User Name is required!");
                }
                else
                {
                    Regex regexEmail = new Regex("^([\\w_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
                    // The trimmed value is tested, but the error message shows the value as
                    // entered.
                    if (!regexEmail.IsMatch(emailAccount.MailUserName.Trim()))
                    {
                        EmailInvalidFields.Add(emailAccount.MailUserName + " is Invalid email address!");
                    }
                }

                if (string.IsNullOrWhiteSpace(emailAccount.MailPassword))
                {
                    EmailInvalidFields.Add("Mail Password is required!");
                }

                
                if (string.IsNullOrWhiteSpace(emailAccount.OutMailServer))
                {
                    EmailInvalidFields.Add("Out Mail Server is required!");
                }

                // An OutMailPort of 0 counts as missing; any other number passes.
                if (emailAccount.OutMailPort == 0)
                {
                    EmailInvalidFields.Add("Out Mail Port is required!");
                    return;
                }                
            }
            else
            {
                SmsInvalidFields = new ObservableCollection<string>();
                if (string.IsNullOrWhiteSpace(smsAccount.UserName))
                {
                    SmsInvalidFields.Add("User Name is required!");
                }
                else
                {
                    // The SMS user name must match the same email pattern as the mail user name.
                    Regex regexEmail = new Regex("^([\\w_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
                    if (!regexEmail.IsMatch(smsAccount.UserName.Trim()))
                    {
                        SmsInvalidFields.Add(smsAccount.UserName + " is Invalid email address!");
                    }
                }

                if (string.IsNullOrWhiteSpace(smsAccount.Password))
                {
                    SmsInvalidFields.Add("Password is required!");
                }

                if (string.IsNullOrWhiteSpace(smsAccount.ApiKey))
                {
                    SmsInvalidFields.Add("Api Key is required!");
                }

                if (string.IsNullOrWhiteSpace(smsAccount.SenderName))
                {
                    SmsInvalidFields.Add("Sender Name is required!");
                }
            }
        }

        public async Task SaveSms()
        {
            // Validation checks only the active tab, so SmsInvalidFields is rebuilt here only when
            // selectedIndex is not 0.
            Validation();
            SmsShowAlert = false;
            var exist = false;
            if (SmsInvalidFields.Count == 0)
            {
                IsSmsAddUpdatePartBusy = true;
                var error = false;
                var isSave = false;
                string Msg = "";

                smsAccount.SystemID = _globals.SystemID;

                // As with email, choosing all branches copies BranchIDs to ArchivedBranchs and
                // clears BranchID.
                if (smsAccount.IsAllBranchsSelected)
                {
                    smsAccount.ArchivedBranchs = BranchIDs;
                    smsAccount.BranchID = null;
                }

                if (smsAccount.AccountID > 0)
                {
                    isSave = await _webConfigurationDataService.UpdateSmsAccount(smsAccount);
                    Msg = "Sms Account Updated Successfully";
                }
                else
                {
                    // A duplicate for this branch, or for null when all branches are chosen, goes
                    // to SmsInvalidFields rather than to an alert.
                    exist = await _webConfigurationDataService.SmsAccountIsExist(smsAccount.BranchID != null ? (int?)smsAccount.BranchID : null);

                    if (!exist)
                    {
                        isSave = await _webConfigurationDataService.AddNewSmsAccount(smsAccount);
                        Msg = "Sms Account Added Successfully";
                    }
                    else
                    {
                        SmsInvalidFields.Add("This account is already exist!");
                        isSave = false;
                    }
                }

                if (isSave)
                {
                    SmsAlertContent = Msg;
                    SmsShowAlert = true;
                    SmsAlertClass = "alert-success";
                    ShowSmsAddEditPart = false;
                    // The reloaded list gets the same branch-name fill; smsAccount inside the loop
                    // is the loop variable, and the reset after it sets the property.
                    SmsAccounts = await _webConfigurationDataService.GetSmsAccountsBySystemID(BranchIDs);
                    foreach (var smsAccount in SmsAccounts)
                    {
                        if (smsAccount.BranchID > 0 || smsAccount.BranchID != null)
                        {
                            smsAccount.BranchName = Branchs.Where(b => b.BranchID == smsAccount.BranchID).FirstOrDefault().Name;
                        }
                    }
                    smsAccount = new SmsAccount();
                }
                else if (!isSave && !exist)
                {
                    error = true;
                }

                if (error)
                {
                    SmsAlertContent = "Oops! Something went wrong.";
                    SmsShowAlert = true;
                    SmsAlertClass = "alert-danger";
                }
                IsSmsAddUpdatePartBusy = false;
            }
        }

        /// <summary>
        /// Archives through the service for the active tab; the in-memory account lists are not
        /// changed here.
        /// </summary>
        public async Task ArchiveAcccount(int accountID)
        {
            if (selectedIndex == 0)
            {
                await _webConfigurationDataService.ArchiveEmailAccount(accountID);
            }
            else
            {
                await _webConfigurationDataService.ArchiveSmsAccount(accountID);
            }
        }

        /// <summary>
        /// Only records the tab; panels and modals of either tab keep their state.
        /// </summary>
        public void OnTabChange(int index)
        {
            selectedIndex = index;
        }

        /// <summary>
        /// account must match the active tab (EmailAccount for tab 0, SmsAccount otherwise). A
        /// mismatch makes the cast return null and the property reads throw.
        /// </summary>
        public async Task<Tuple<bool,string>> TestAccounts(object account)
        {
            if(selectedIndex == 0)
            {
                // The email test sends a fixed subject and body to SendTo, using the account's
                // user name, password, server and port.
                var emailAccount = account as EmailAccount;
                var MessagingData = new TestingEmailSmsMessagingDto()
                {
                    UserName = emailAccount.MailUserName,
                    MailPassword = emailAccount.MailPassword,
                    ToEmails = emailAccount.SendTo,
                    Subject = "Test Email Account",
                    Body = "This is a test email for your email account.",
                    OutMailPort = emailAccount.OutMailPort,
                    OutMailServer = emailAccount.OutMailServer
                };

                var testResult = await _webConfigurationDataService.SendTestEmail(MessagingData);
                // Copies the two items of the service result into a new Tuple<bool,string>.
                return new Tuple<bool,string> (testResult.Item1,testResult.Item2);
            }
            else
            {
                // The SMS test sends a fixed body to SendTo as ToNumber, using the user name, API
                // key and sender name; no password is passed.
                var smsAccount = account as SmsAccount;
                var MessagingData = new TestingEmailSmsMessagingDto()
                {
                    UserName = smsAccount.UserName,
                    ApiKey = smsAccount.ApiKey,
                    SenderName = smsAccount.SenderName,
                    Body = "This is a test sms for your sms account.",
                    ToNumber = smsAccount.SendTo
                };

                var testResult = await _webConfigurationDataService.SendTestSms(MessagingData);                
                return new Tuple<bool, string>(testResult.Item1 , testResult.Item2);
            }
        }

        /// <summary>
        /// Opens the test modal only when the active tab's account passes Validation, and clears
        /// SendTo so the recipient is entered fresh.
        /// </summary>
        public async Task OpenTestModel()
        {            
            Validation();
            if (selectedIndex == 0)
            {
                if(EmailInvalidFields.Count == 0)
                {                    
                    ShowEmailModel = true;
                    emailAccount.SendTo = "";
                }
            }
            else
            {
                if (SmsInvalidFields.Count == 0)
                {
                    ShowSmsModel = true;
                    smsAccount.SendTo = "";
                }
            }
        }

        /// <summary>
        /// Closes the test modal of the active tab only.
        /// </summary>
        public void OnCloseModel()
        {
            if (selectedIndex == 0)
            {
                ShowEmailModel = false;
            }
            else
            {
                ShowSmsModel = false;
            }
        }
    }
}
