/*
 * Shows the stored personal details and signs the customer out. InitCode reads PersonalDetails
 * from local storage into Customer. CmdLogout signs out through the account service, clears
 * Customer and then navigates to the locations page.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The signed-in customer's account: their details and signing out.
    /// </summary>
    public class ProfilePageViewModel : BaseViewModel
    {
        private readonly IAccountService _accountService;

        public ProfilePageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        protected override async Task InitCode()
        {
            // Read from local storage rather than fetched from a service, so the page shows
            // whatever details were last stored.
            Customer = await _localStorageService.GetData<PersonalDetailsUIModel>(DataName.PersonalDetails);
        }

        private PersonalDetailsUIModel _customer;
        public PersonalDetailsUIModel Customer
        {
            get => _customer;
            set
            {
                _customer = value;
                OnPropertyChanged(nameof(Customer));
            }
        }

        private Command _cmdLogout;
        public Command CmdLogout => _cmdLogout ?? (_cmdLogout = new Command(async () =>
        {
            await _accountService.SignOut();
            // Cleared after sign-out, so the details are dropped from the view before the page
            // changes.
            Customer = null;
            await _navService.NavigateTo<LocationsViewModel>(true);
        }));
    }
}
