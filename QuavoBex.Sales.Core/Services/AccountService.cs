/*
 * The signed-in customer is held in Customer and in local storage under CustomerID,
 * PersonalDetails, MyToken and IsLoggedIn; everything else goes to the backend through
 * IConfigurationDataService. Signing in runs SignIn, then SetUserToken, then StoreCustomer, and
 * ends by invoking OnSignIn. SignOut clears those same keys and invokes OnSignOut, then
 * OnAccountSignOut. Whether someone is signed in is read from a stored CustomerID above zero, not
 * from Customer, so after a restart BindAlreadyLoggedInCustomer is needed to restore Customer. A
 * successful sign-in also sets IsGuestModeOn to false.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// The signed-in customer: sign-in and out with the backend's customer token, password reset,
    /// verification codes, notifications and loyalty points.
    /// </summary>
    public class AccountService : CoreServices, IAccountService
    {
        /// <summary>
        /// Holds the last count fetched or cleared; each change to it is passed to
        /// OnUnreadNotificationsCountChanged.
        /// </summary>
        private int _unreadNotificationsCount;

        public AccountService(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals)
            : base(navService, localStorageService, configurationDataService, loggingApiService, dialogService, globals)
        {
        }

        /// <summary>
        /// Stays null until a sign-in, RefreshProfile or BindAlreadyLoggedInCustomer sets it, and
        /// SignOut sets it back to null.
        /// </summary>
        public PersonalDetailsUIModel Customer { get; private set; }
        public Action OnSignIn { get; set; }
        public Action OnSignOut { get; set; }
        public Action OnSignUp { get; set; }
        public Action OnAccountSignOut { get; set; }
        public Action<bool, string> VerificationDataForNewCustomers { get; set; }
        public Action<int> OnUnreadNotificationsCountChanged { get; set; }
        public bool IsGuestModeOn { get; private set; }

        public async Task<bool> IsSignedIn()
        {
            // Only the stored CustomerID is checked, not Customer, so this can be true before
            // BindAlreadyLoggedInCustomer has run.
            return await LocalStorageService.GetData<int>(DataName.CustomerID) > 0;
        }

        public async Task<AuthResult> SignIn(string username, string password)
        {
            var token = await ConfigurationDataService.CustomerSignIn(new LoginDto { Email = username, Password = password });
            // The backend returns null for a wrong email or password, and only that case gets this
            // message; other failures, such as OfflineException, reach the caller.
            if (token == null)
            {
                return new AuthResult { Success = false, Message = "The email or password is incorrect." };
            }
            return await SetUserToken(token);
        }

        /// <summary>
        /// Keeps the token and the customer it belongs to, then tells the listeners.
        /// </summary>
        public async Task<AuthResult> SetUserToken(AuthResponse response)
        {
            // The token is kept only once the backend returns the customer it belongs to, so a
            // token with no customer leaves storage untouched.
            var customer = await ConfigurationDataService.GetSignedInCustomer(response);
            if (customer == null)
            {
                return new AuthResult { Success = false, Message = "Your sign-in has expired. Please sign in again." };
            }

            // The token and customer are stored and guest mode is cleared before OnSignIn runs, so
            // listeners already see the new state.
            await LocalStorageService.SetData(DataName.MyToken, response.access_token);
            await StoreCustomer(customer);
            IsGuestModeOn = false;
            OnSignIn?.Invoke();
            return new AuthResult { Success = true };
        }

        /// <summary>
        /// Called once a new customer is registered and signed in; they are told when their email
        /// or phone still has to be verified.
        /// </summary>
        public async Task SignUp()
        {
            OnSignUp?.Invoke();
            // Checking Customer first skips the settings call when no one is stored or the
            // customer is already verified.
            if (Customer != null && !Customer.IsVerified && await IsVerificationRequired())
            {
                VerificationDataForNewCustomers?.Invoke(true, "Please verify your account with the code we have sent you.");
            }
        }

        public async Task SignOut()
        {
            // Clears the keys that SetUserToken and StoreCustomer wrote, but writes IsLoggedIn as
            // false instead of clearing it.
            await LocalStorageService.ClearData(DataName.CustomerID);
            await LocalStorageService.ClearData(DataName.PersonalDetails);
            await LocalStorageService.ClearData(DataName.MyToken);
            await LocalStorageService.SetData(DataName.IsLoggedIn, false);
            Customer = null;
            // Resetting the count also notifies OnUnreadNotificationsCountChanged, and this
            // happens before the sign-out actions run.
            ClearUnreadNotifications();
            OnSignOut?.Invoke();
            OnAccountSignOut?.Invoke();
        }

        /// <summary>
        /// Sends a reset code to the email address or, for anything else, the mobile number.
        /// </summary>
        public Task<Tuple<bool, string>> ResetPawwsord(string resetMethodValue)
        {
            var byEmail = resetMethodValue?.Contains("@") ?? false;
            return ConfigurationDataService.SendPasswordResetCode(new VerificationData
            {
                CustomerEmail = byEmail ? resetMethodValue : null,
                CustomerPhone = byEmail ? null : resetMethodValue,
                VerifyMethod = byEmail ? RegistrationConfirmationMethod.Email : RegistrationConfirmationMethod.Sms
            });
        }

        public async Task GuestModeOn()
        {
            IsGuestModeOn = true;
            await OnGuestModeChange();
        }

        public async Task GuestModeOff()
        {
            IsGuestModeOn = false;
            await OnGuestModeChange();
        }

        public Task OnGuestModeChange()
        {
            // Stores the in-memory flag; GuestModeOn and GuestModeOff set the flag first, so the
            // new value is what gets written.
            return LocalStorageService.SetData(DataName.CheckoutGuestModeActive, IsGuestModeOn);
        }

        public async Task<bool> CanCheckoutAsGuest()
        {
            // TryParse leaves false when the setting is missing or is not "true" or "false" (in
            // any case), so an unset setting turns guest checkout off.
            bool.TryParse(await ConfigurationDataService.GetSettingsValueBySystemId("CanCheckoutAsGuest"), out bool canCheckoutAsGuest);
            return canCheckoutAsGuest;
        }

        public async Task<bool> IsVerificationRequired()
        {
            // Parsed the same way, so a missing or unparsable setting means verification is not
            // required.
            bool.TryParse(await ConfigurationDataService.GetSettingsValueBySystemId("IsVerificationRequired"), out bool isVerificationRequired);
            return isVerificationRequired;
        }

        public Task<Tuple<bool, ushort, string>> ResendVerificationCode()
        {
            return ConfigurationDataService.ResendVerificationCode(CustomerVerificationData());
        }

        public async Task<bool> CheckVerificationCode(VerificationData verificationData)
        {
            var verified = await ConfigurationDataService.CheckVerificationCode(verificationData);
            // The profile is re-read from the backend only for a verified customer who is signed
            // in, so the stored details pick up the change.
            if (verified && await IsSignedIn())
            {
                await RefreshProfile();
            }
            return verified;
        }

        public async Task<int> CountUnreadNotifications()
        {
            var customerID = await LocalStorageService.GetData<int>(DataName.CustomerID);
            // With no stored customer there is no backend call and the count is 0, for example
            // after sign-out.
            _unreadNotificationsCount = customerID > 0 ? await ConfigurationDataService.CountUnreadNotifications(customerID) : 0;
            OnUnreadNotificationsCountChanged?.Invoke(_unreadNotificationsCount);
            return _unreadNotificationsCount;
        }

        public void ClearUnreadNotifications()
        {
            _unreadNotificationsCount = 0;
            OnUnreadNotificationsCountChanged?.Invoke(_unreadNotificationsCount);
        }

        public Task ForceCheckUnreadNotificationsCount()
        {
            return CountUnreadNotifications();
        }

        public async Task RefreshProfile()
        {
            var customerID = await LocalStorageService.GetData<int>(DataName.CustomerID);
            if (customerID > 0)
            {
                // This uses the stored id, not Customer, so it works after a restart;
                // StoreCustomer then rewrites CustomerID and IsLoggedIn as well as the details.
                await StoreCustomer(await ConfigurationDataService.GetPersonalDetail(customerID));
                OnSignIn?.Invoke();
            }
        }

        public async Task RefreshPoints()
        {
            if (Customer == null)
            {
                return;
            }
            // Points are fetched for the stored branch and country; a null reply sets both sums to
            // 0 rather than keeping the old values.
            var points = await GetCustomerPointsByBranch(await LocalStorageService.GetData<int>(DataName.BranchID), await LocalStorageService.GetData<byte>(DataName.CountryID));
            Customer.Points = points?.PointSum ?? 0;
            Customer.Stamps = points?.StampSum ?? 0;
            // Only PersonalDetails is rewritten, so a later BindAlreadyLoggedInCustomer sees the
            // new points and stamps.
            await LocalStorageService.SetData(DataName.PersonalDetails, Customer);
        }

        public async Task<CustomerTransactionSumDto> GetCustomerPointsByBranch(int branchID, int countryID)
        {
            // The customer id comes from storage, not from Customer.
            return await ConfigurationDataService.GetCustomerPointsByBranch(await LocalStorageService.GetData<int>(DataName.CustomerID), branchID, countryID);
        }

        public Task<CustomerTransactionSumDto> GetBranchLoyaltyScheme(int branchID, int countryID)
        {
            return ConfigurationDataService.GetBranchLoyaltyScheme(branchID, countryID);
        }

        /// <summary>
        /// Picks up the customer kept from an earlier visit, as if they had just signed in.
        /// </summary>
        public async Task BindAlreadyLoggedInCustomer()
        {
            if (await IsSignedIn())
            {
                // Customer is read back from the stored PersonalDetails without asking the
                // backend, so it is only as recent as the last write.
                Customer = await LocalStorageService.GetData<PersonalDetailsUIModel>(DataName.PersonalDetails);
                OnSignIn?.Invoke();
            }
        }

        public Task<Tuple<bool, double, string>> ResendVerificationCodeExpiredInHours()
        {
            return ConfigurationDataService.ResendVerificationCodeExpiredInHours(CustomerVerificationData());
        }

        private VerificationData CustomerVerificationData()
        {
            // CustomerPhone joins Code and Number with +; with no Customer, the method falls back
            // to Email.
            return new VerificationData
            {
                CustomerEmail = Customer?.Email,
                CustomerPhone = Customer?.Code + Customer?.Number,
                VerifyMethod = Customer?.RegistrationConfirmationMethod ?? RegistrationConfirmationMethod.Email
            };
        }

        private async Task StoreCustomer(PersonalDetailsUIModel customer)
        {
            // Sets Customer before storing, and writes the CustomerID that IsSignedIn reads;
            // customer has to be non-null, because its CustomerID is read.
            Customer = customer;
            await LocalStorageService.SetData(DataName.CustomerID, customer.CustomerID);
            await LocalStorageService.SetData(DataName.PersonalDetails, customer);
            await LocalStorageService.SetData(DataName.IsLoggedIn, true);
        }
    }
}
