/*
 * Shows and saves a customer's own details. Init(parameter) loads them by the given id, keeps the
 * loaded model as Customer for editing the name, and copies the email, phone and opt-in into their
 * own properties. Saving sends only the id, the first and last name from Customer, and the
 * IsShareInfo flag. It then swaps Customer for the model the service returns, refreshes the
 * account profile and confirms. When offline, the user goes to the offline page; any other failure
 * while saving is logged and shown in a dialog, and IsBusy is lowered in finally.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The customer's own details: the name and the marketing opt-in can be changed; the email
    /// address and mobile number are shown only.
    /// </summary>
    public class EditPersonalDetailsViewModel : BaseViewModel<int>
    {
        private readonly IAccountService _accountService;

        public EditPersonalDetailsViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        protected override async Task InitCode(int customerID)
        {
            IsBusy = true;
            // A null result becomes an empty model, so the lines below and a later save do not
            // read from null.
            Customer = await _configurationDataService.GetPersonalDetail(customerID) ?? new PersonalDetailsUIModel();
            EmailAddress = Customer.Email;
            MobileNumber = Customer.Phone;
            // A missing opt-in is shown as not opted in.
            IsShareInfo = Customer.IsShareInfo ?? false;
            IsBusy = false;
        }

        public PersonalDetailsUIModel Customer { get; set; }
        public string EmailAddress { get; set; }
        public string MobileNumber { get; set; }
        public bool IsShareInfo { get; set; }

        private Command _saveCommand;
        public Command SaveCommand => _saveCommand ?? (_saveCommand = new Command(async () => await ExecuteSave()));

        private async Task ExecuteSave()
        {
            IsBusy = true;
            try
            {
                Customer = await _configurationDataService.UpdateCustomer(new UpdateCustomerDto
                {
                    CustomerID = Customer.CustomerID,
                    FirstName = Customer.FirstName,
                    LastName = Customer.LastName,
                    IsShareInfo = IsShareInfo
                });
                // The flag is read again from the saved model, so the switch shows what the
                // backend stored, with null again shown as false.
                IsShareInfo = Customer.IsShareInfo ?? false;
                await _accountService.RefreshProfile();
                await _dialogService.ShowMessage("Your details have been saved.", "My Details");
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error saving the customer's details", ex);
                await _dialogService.ShowMessage(ex.Message, "Error");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
