/*
 * Declares the account contract: signing in, out and up, guest mode, verification codes, unread
 * notification counts, profile refresh and loyalty points. Callers hook into changes through
 * settable Action properties such as OnSignIn and OnUnreadNotificationsCountChanged. It extends
 * ICoreService, so every implementation also exposes the shared navigation, dialog, logging,
 * configuration, storage and Globals members.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.UIModels;
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface IAccountService : ICoreService
    {
        PersonalDetailsUIModel Customer { get; }

        Action OnSignIn { get; set; }

        Action OnSignOut { get; set; }

        Action OnSignUp { get; set; }

        Action OnAccountSignOut { get; set; }

        Action<bool, string> VerificationDataForNewCustomers { get; set; }

        Task<bool> IsSignedIn();

        Task<AuthResult> SignIn(string username, string password);

        Task<Tuple<bool, string>> ResetPawwsord(string resetMethodValue);

        Task SignUp();

        Task SignOut();

        Task GuestModeOn();

        Task GuestModeOff();

        Task OnGuestModeChange();

        Task<bool> CanCheckoutAsGuest();

        bool IsGuestModeOn { get; }

        Task<bool> IsVerificationRequired();
        /// <summary>
        /// The result is a Tuple of a bool, a ushort and a string, and its items are unnamed.
        /// </summary>
        Task<Tuple<bool, ushort, string>> ResendVerificationCode();
        Task<bool> CheckVerificationCode(VerificationData verificationData);
        Task<int> CountUnreadNotifications();
        Action<int> OnUnreadNotificationsCountChanged { get; set; }
        void ClearUnreadNotifications();
        Task ForceCheckUnreadNotificationsCount();
        /// <summary>
        /// Turns an AuthResponse into the same AuthResult type that SignIn returns.
        /// </summary>
        Task<AuthResult> SetUserToken(AuthResponse response);
        Task RefreshProfile();
        Task RefreshPoints();
        Task<CustomerTransactionSumDto> GetCustomerPointsByBranch(int branchID, int countryID);
        Task<CustomerTransactionSumDto> GetBranchLoyaltyScheme(int branchID, int countryID);
        Task BindAlreadyLoggedInCustomer();
        /// <summary>
        /// Has the same shape as ResendVerificationCode, but with a double in place of the ushort.
        /// </summary>
        Task<Tuple<bool, double, string>> ResendVerificationCodeExpiredInHours();
    }
}
