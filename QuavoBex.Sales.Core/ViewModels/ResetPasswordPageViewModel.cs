using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Forgotten password, step 1: a reset code is sent to the customer's email or, where the
    /// system confirms customers by SMS, to their mobile; then the code is entered on the next
    /// popup.
    /// </summary>
    public class ResetPasswordPageViewModel : BaseViewModel
    {
        private readonly IAccountService _accountService;

        public ResetPasswordPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        protected override async Task InitCode()
        {
            // A missing or unrecognised setting leaves the method at the enum's zero value. Only a
            // value that parses to Sms switches the page to mobile numbers.
            Enum.TryParse(await _configurationDataService.GetSettingsValueBySystemId(nameof(RegistrationConfirmationMethod)), out RegistrationConfirmationMethod method);
            ResetByPhoneNumber = method == RegistrationConfirmationMethod.Sms;
            PasswordResetLabel = ResetByPhoneNumber
                ? "Enter your mobile number and we will text you a code to reset your password."
                : "Enter your email address and we will email you a code to reset your password.";
            PasswordReserPlaceHolder = ResetByPhoneNumber ? "Mobile number" : "Email address";
            if (ResetByPhoneNumber)
            {
                // Dialing codes are loaded only in SMS mode; otherwise the list stays empty.
                CountryDialingCodes = (await _configurationDataService.GetCountryDialingCodes()).Select(c => c.DialingCode).ToList();
                // The first code is preselected, or null if none are returned.
                CustomerPhoneNumber.Code = CountryDialingCodes.FirstOrDefault();
            }
        }

        public bool ResetByPhoneNumber { get; private set; }
        public string PasswordResetLabel { get; private set; }
        public string PasswordReserPlaceHolder { get; private set; }
        public IEnumerable<string> CountryDialingCodes { get; private set; } = new List<string>();
        public PersonalDetailsPhoneNumberUIModel CustomerPhoneNumber { get; } = new PersonalDetailsPhoneNumberUIModel();
        public string EmailOrMobileNumber { get; set; }

        private string _emailOrMobileNumberStateMsg;
        public string EmailOrMobileNumberStateMsg
        {
            get => _emailOrMobileNumberStateMsg;
            set
            {
                _emailOrMobileNumberStateMsg = value;
                OnPropertyChanged(nameof(EmailOrMobileNumberStateMsg));
            }
        }

        /// <summary>
        /// Sends the code; the customer goes on to enter it once the backend knows the address.
        /// </summary>
        public async Task ExecuteCheckExistCmd(string emailOrMobileNumber)
        {
            // Blank input is rejected before any request, with a message that fits the current
            // mode.
            if (string.IsNullOrWhiteSpace(emailOrMobileNumber))
            {
                EmailOrMobileNumberStateMsg = ResetByPhoneNumber ? "Please enter your mobile number" : "Please enter your email address";
                return;
            }

            IsBusy = true;
            try
            {
                // In SMS mode the selected dialing code is prefixed, e.g. "44" and " 7700900" give
                // "447700900". The same string goes on to the next page.
                var mobileOrEmail = ResetByPhoneNumber ? CustomerPhoneNumber.Code + emailOrMobileNumber.Trim() : emailOrMobileNumber.Trim();
                var result = await _accountService.ResetPawwsord(mobileOrEmail);
                // When Item1 is false, Item2 is the backend's message; it is shown and the
                // customer stays on this page.
                if (!result.Item1)
                {
                    EmailOrMobileNumberStateMsg = result.Item2;
                    return;
                }

                // The message is cleared before leaving, so it is not shown if the customer comes
                // back.
                EmailOrMobileNumberStateMsg = null;
                await _navService.NavigateTo<ChangePasswordPageViewModel, ChangePasswordUIModel>(new ChangePasswordUIModel
                {
                    Mode = ResetByPhoneNumber ? ChangePasswordPageModes.Mobile : ChangePasswordPageModes.Email,
                    MobileOrEmailvalue = mobileOrEmail
                }, true);
            }
            catch (OfflineException)
            {
                // The offline page replaces this one, and no message is set.
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error sending the password reset code", ex);
                EmailOrMobileNumberStateMsg = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
