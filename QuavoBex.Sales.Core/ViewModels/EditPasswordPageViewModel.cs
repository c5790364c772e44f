/*
 * Changes a signed-in customer's password. The command sends the stored customer id, the current
 * password and the new one to the configuration data service. A failed result leaves the popup
 * open with the service's message under the fields. Success closes the popup and then confirms in
 * a dialog. IsBusy is raised for the whole call and lowered in the finally block, so it also drops
 * after the early return and after either caught exception.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// A signed-in customer changes their password, giving the current one first.
    /// </summary>
    public class EditPasswordPageViewModel : BaseViewModel
    {
        public EditPasswordPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        [Required(ErrorMessage = "Please enter your current password")]
        public string CurrentPasswordField { get; set; }

        /// <summary>
        /// The rules and their messages are declared as data annotations; only this field's value
        /// is sent as the new password.
        /// </summary>
        [Required(ErrorMessage = "Please enter a new password"), MinLength(6, ErrorMessage = "The password needs at least 6 characters")]
        public string PasswordField1 { get; set; }

        /// <summary>
        /// Compare requires this field to equal PasswordField1, so a mistyped repeat gets its own
        /// message.
        /// </summary>
        [Required(ErrorMessage = "Please enter the new password again"), Compare(nameof(PasswordField1), ErrorMessage = "The passwords do not match")]
        public string PasswordField2 { get; set; }

        private string _passwordStateMsg;
        public string PasswordStateMsg
        {
            get => _passwordStateMsg;
            set
            {
                _passwordStateMsg = value;
                OnPropertyChanged(nameof(PasswordStateMsg));
            }
        }

        private Command _editPasswordCommand;
        public Command EditPasswordCommand => _editPasswordCommand ?? (_editPasswordCommand = new Command(async () => await ExecuteEditPassword()));

        private async Task ExecuteEditPassword()
        {
            IsBusy = true;
            try
            {
                var result = await _configurationDataService.ChangePassword(new ChangePasswordDto
                {
                    CustomerID = await _localStorageService.GetData<int>(DataName.CustomerID),
                    CurrentPassword = CurrentPasswordField,
                    NewPassword = PasswordField1
                });
                // Item1 is the success flag and Item2 the message for a failure. The message is
                // shown through PasswordStateMsg, so the customer can try again without reopening
                // the popup.
                if (!result.Item1)
                {
                    PasswordStateMsg = result.Item2;
                    return;
                }
                await _navService.HidePopup();
                await _dialogService.ShowMessage("Your password has been changed.", "Password");
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error changing the password", ex);
                PasswordStateMsg = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
