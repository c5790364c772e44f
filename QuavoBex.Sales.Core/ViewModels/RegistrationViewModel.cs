/*
 * Runs the registration form. InitCode resets it and reads from settings whether and how an
 * address must be verified. The verify methods open a verification popup, and the account
 * service's VerificationDataForNewCustomers event calls OnAddressVerified. ExecutePostCustomer
 * registers only once IsDataVerified holds where verification is required, then maps, registers,
 * signs in and redirects. AddressToVerify chooses the compared address, so editing it after
 * verification makes IsDataVerified false again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// A new customer registers, then goes on to the page they came for. Where the system requires
    /// it, the email address (or, for SMS, the mobile number) is verified with a code first.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel<PageRedirect>
    {
        private readonly IAccountService _accountService;
        private readonly IMapper _mapper;
        /// <summary>
        /// Kept from navigation and used only after a successful registration, to send the customer
        /// on.
        /// </summary>
        private PageRedirect _pageRedirect;
        /// <summary>
        /// Filled by Enum.TryParse in InitCode; a setting that does not parse leaves it at the
        /// enum's default value.
        /// </summary>
        private RegistrationConfirmationMethod _confirmationMethod;
        /// <summary>
        /// The address last reported as verified. It is null until then and reset on each InitCode.
        /// </summary>
        private string _verifiedAddress;

        public RegistrationViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService, IMapper mapper)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
            _mapper = mapper;
            // Subscribed in the constructor, so each instance subscribes once. The handler checks
            // reports against the current form.
            _accountService.VerificationDataForNewCustomers += OnAddressVerified;
        }

        protected override async Task InitCode(PageRedirect pageRedirect)
        {
            IsBusy = true;
            _pageRedirect = pageRedirect;
            // Reset so that a verification from an earlier visit does not count for this form.
            _verifiedAddress = null;
            EmailAddressStateMsg = null;
            PhoneNumberStateMsg = null;
            RegisterCustomer = new RegisterCustomerDto();
            CustomerPhoneNumber = new PersonalDetailsPhoneNumberUIModel();
            // A single option; ExecutePostCustomer reads its IsChecked into IsShareInfo.
            SendSms = new List<XSelectionGroupUIModel> { new XSelectionGroupUIModel { Title = "SMS and Email Marketing" } };

            var isVerificationRequired = await _accountService.IsVerificationRequired();
            Enum.TryParse(await _configurationDataService.GetSettingsValueBySystemId(nameof(RegistrationConfirmationMethod)), out _confirmationMethod);
            // Verification needs both the system's requirement and a matching method. With any
            // other method neither flag is set, and registration goes ahead without verification.
            IsVerifyEmailRequired = isVerificationRequired && _confirmationMethod == RegistrationConfirmationMethod.Email;
            IsVerifySmsRequired = isVerificationRequired && _confirmationMethod == RegistrationConfirmationMethod.Sms;
            // A stored country with a ReferaFriendSchemeID turns on the referral field, and no
            // stored country leaves it off.
            HasReferFriend = (await _localStorageService.GetData<SystemsCountries>(DataName.SystemCountry))?.ReferaFriendSchemeID != null;
            CountryDialingCodes = (await _configurationDataService.GetCountryDialingCodes()).Select(c => c.DialingCode).ToList();
            // The code defaults to the first dialing code, or null when there are none.
            CustomerPhoneNumber.Code = CountryDialingCodes.FirstOrDefault();
            IsBusy = false;
        }

        public RegisterCustomerDto RegisterCustomer { get; private set; }
        public PersonalDetailsPhoneNumberUIModel CustomerPhoneNumber { get; private set; }
        public IEnumerable<string> CountryDialingCodes { get; private set; }

        /// <summary>
        /// The marketing options; the first one is the SMS and email opt-in.
        /// </summary>
        public List<XSelectionGroupUIModel> SendSms { get; private set; }

        public bool IsVerifyEmailRequired { get; private set; }
        public bool IsVerifySmsRequired { get; private set; }
        public bool HasReferFriend { get; private set; }
        public string MobileNumberPlaceHolder => "Enter your Mobile Number";
        public string ApplyPormotionText => "Referral code";

        /// <summary>
        /// True once the address that has to be verified, as it stands now, has been verified.
        /// </summary>
        public bool IsDataVerified => _verifiedAddress != null && string.Equals(_verifiedAddress, AddressToVerify(), StringComparison.OrdinalIgnoreCase);

        private string _emailAddressStateMsg;
        public string EmailAddressStateMsg
        {
            get => _emailAddressStateMsg;
            set
            {
                _emailAddressStateMsg = value;
                OnPropertyChanged(nameof(EmailAddressStateMsg));
            }
        }

        private string _phoneNumberStateMsg;
        public string PhoneNumberStateMsg
        {
            get => _phoneNumberStateMsg;
            set
            {
                _phoneNumberStateMsg = value;
                OnPropertyChanged(nameof(PhoneNumberStateMsg));
            }
        }

        private Command _cmdChangeEmailEntry;
        /// <summary>
        /// Clears the email message on each edit, so a stale error is not left showing.
        /// </summary>
        public Command CmdChangeEmailEntry => _cmdChangeEmailEntry ?? (_cmdChangeEmailEntry = new Command(() => EmailAddressStateMsg = null));

        /// <summary>
        /// The number is typed into CustomerPhoneNumber; the form validates it on RegisterCustomer.
        /// </summary>
        private Command _cmdChangeMobileEntry;
        public Command CmdChangeMobileEntry => _cmdChangeMobileEntry ?? (_cmdChangeMobileEntry = new Command(() =>
        {
            // Copied on every change, so RegisterCustomer.Number follows the last edit.
            RegisterCustomer.Number = CustomerPhoneNumber.Number;
            PhoneNumberStateMsg = null;
        }));

        public async Task VerifyEmailAddress()
        {
            // Blank input is refused before the EmailAddressAttribute check. The popup gets the
            // trimmed address, matching the trimmed address that AddressToVerify compares against.
            if (string.IsNullOrWhiteSpace(RegisterCustomer.EmailAddress) || !new EmailAddressAttribute().IsValid(RegisterCustomer.EmailAddress))
            {
                EmailAddressStateMsg = "Please enter a valid email address";
                return;
            }
            await _navService.NavigateTo<EmailSmsVerivicationPopupViewModel, VerificationData>(new VerificationData
            {
                CustomerEmail = RegisterCustomer.EmailAddress.Trim(),
                VerifyMethod = RegistrationConfirmationMethod.Email
            }, true);
        }

        public async Task VerifyPhoneNumber()
        {
            // Only blank input is refused. The popup gets the dialing code and the trimmed number
            // joined together: for example, code "+44" and number " 7700900 " give "+447700900".
            if (string.IsNullOrWhiteSpace(CustomerPhoneNumber.Number))
            {
                PhoneNumberStateMsg = "Please enter your mobile number";
                return;
            }
            await _navService.NavigateTo<EmailSmsVerivicationPopupViewModel, VerificationData>(new VerificationData
            {
                CustomerPhone = AddressToVerify(),
                VerifyMethod = RegistrationConfirmationMethod.Sms
            }, true);
        }

        /// <summary>
        /// Both information popups are shown through PopupInformation.
        /// </summary>
        public Task ExecutePopupTermsAndconditions() => PopupInformation(CustomerInfoType.TermsAndConditions);

        public Task ExecutePopupPrivacyPolicy() => PopupInformation(CustomerInfoType.PrivacyPolicy);

        /// <summary>
        /// Registers the customer, signs them in and goes on to the page they came for. Returns the
        /// message to show when that could not be done, else null.
        /// </summary>
        public async Task<string> ExecutePostCustomer()
        {
            // Nothing is sent while verification is required but not done. In SMS mode the phone
            // message is set, otherwise the email message, and the same text is returned.
            if ((IsVerifyEmailRequired || IsVerifySmsRequired) && !IsDataVerified)
            {
                if (IsVerifySmsRequired)
                {
                    return PhoneNumberStateMsg = "Please verify your mobile number";
                }
                return EmailAddressStateMsg = "Please verify your email address";
            }

            IsBusy = true;
            try
            {
                var customer = _mapper.Map<Customer>(RegisterCustomer);
                // Trimmed so that it matches the address that was verified and used for sign-in.
                customer.EmailAddress = customer.EmailAddress.Trim();
                customer.CountryID = await _localStorageService.GetData<byte>(DataName.CountryID);
                // The first and only marketing option decides IsShareInfo.
                customer.IsShareInfo = SendSms.First().IsChecked;
                customer.RegistrationConfirmationMethod = _confirmationMethod;
                // The phone goes in with its dialing code and number as entered.
                customer.CustomerPhoneNumbers.Add(new CustomerPhoneNumber { Code = CustomerPhoneNumber.Code, Number = CustomerPhoneNumber.Number });
                var registered = await _configurationDataService.RegisterCustomer(customer);
                // Item1 is the success flag, and Item2 is the service's message, shown under the
                // email field.
                if (!registered.Item1)
                {
                    return EmailAddressStateMsg = registered.Item2;
                }

                // Signs in with the trimmed email and the form's password. A failed sign-in leaves
                // the account registered and shows the message.
                var signedIn = await _accountService.SignIn(customer.EmailAddress, RegisterCustomer.Password);
                if (!signedIn.Success)
                {
                    return EmailAddressStateMsg = signedIn.Message;
                }
                await _accountService.SignUp();
                // Sends the customer on to the page recorded in InitCode.
                await _navService.LoginRedirect(_pageRedirect);
                return null;
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
                // Returns null, so the caller gets no message to show after the offline page.
                return null;
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error registering the customer", ex);
                // Unexpected errors are logged and their message is shown under the email field.
                return EmailAddressStateMsg = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private string AddressToVerify()
        {
            // Null-safe, so it can be called before InitCode has built the form. In email mode it
            // returns null when no email has been entered.
            return IsVerifySmsRequired ? CustomerPhoneNumber?.Code + CustomerPhoneNumber?.Number?.Trim() : RegisterCustomer?.EmailAddress?.Trim();
        }

        /// <summary>
        /// The verification popup reports the address it has verified.
        /// </summary>
        private void OnAddressVerified(bool verified, string address)
        {
            // Failed reports, and reports for an address other than the one now in the form, are
            // ignored. The comparison ignores case.
            if (verified && string.Equals(address, AddressToVerify(), StringComparison.OrdinalIgnoreCase))
            {
                _verifiedAddress = address;
                EmailAddressStateMsg = null;
                PhoneNumberStateMsg = null;
            }
        }

        private async Task PopupInformation(CustomerInfoType type)
        {
            // Fetches the info items for the stored country and language on each call.
            var items = await _configurationDataService.LinkCustomerInfoItems(await _localStorageService.GetData<byte>(DataName.CountryID), await _localStorageService.GetData<int>(DataName.LanguageID));
            var item = items?.FirstOrDefault(i => i.Type == type);
            // When no item of that type exists, nothing is shown.
            if (item != null)
            {
                // The title falls back to the link text when there is no title resource.
                await _dialogService.ShowMessage(item.BodyResource?.Value, item.TitleResource?.Value ?? item.LinkResource?.Value);
            }
        }
    }
}
