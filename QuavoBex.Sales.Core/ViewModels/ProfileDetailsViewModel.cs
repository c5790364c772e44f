/*
 * Deletes the signed-in customer's account in two steps. CmdDeleteProfile opens a confirmation
 * popup whose Delete button runs CmdConfirmDeleteProfile, and only that command calls
 * ExecuteDeleteProfile. Deletion, sign-out and navigation to the locations page run in that order,
 * so a failed delete stops before sign-out and shows the error on this page.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Deleting the signed-in customer's account, once they have confirmed it; they are then
    /// signed out.
    /// </summary>
    public class ProfileDetailsViewModel : BaseViewModel
    {
        private readonly IAccountService _accountService;

        public ProfileDetailsViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        private Command _cmdDeleteProfile;
        /// <summary>
        /// Only the Delete button is given a command; the other null arguments and the Cancel label
        /// are passed to PopupDialog as they are.
        /// </summary>
        public Command CmdDeleteProfile => _cmdDeleteProfile ?? (_cmdDeleteProfile = new Command(async () =>
            await _navService.PopupDialog("Delete Account", "Are you sure you want to delete your account? This cannot be undone.", null,
                "Delete", CmdConfirmDeleteProfile, null, "Cancel")));

        private Command _cmdConfirmDeleteProfile;
        /// <summary>
        /// Private, so it can be reached only through the popup that CmdDeleteProfile opens.
        /// </summary>
        private Command CmdConfirmDeleteProfile => _cmdConfirmDeleteProfile ?? (_cmdConfirmDeleteProfile = new Command(async () => await ExecuteDeleteProfile()));

        private async Task ExecuteDeleteProfile()
        {
            // The popup is hidden before any work starts, so it is gone even if the delete then
            // fails.
            await _navService.HidePopup();
            IsBusy = true;
            try
            {
                // The customer id is read from storage at the moment of deletion.
                await _configurationDataService.DeleteCustomer(await _localStorageService.GetData<int>(DataName.CustomerID));
                await _accountService.SignOut();
                await _navService.NavigateTo<LocationsViewModel>(true);
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error deleting the customer's account", ex);
                // Shows only the exception's message text, under the title Error.
                await _dialogService.ShowMessage(ex.Message, "Error");
            }
            finally
            {
                // Clears the busy flag on success, offline and error paths alike.
                IsBusy = false;
            }
        }
    }
}
