using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The sign-in popup. After signing in the customer lands on the page they asked for, if any.
    /// </summary>
    public class SignInViewModel : BaseViewModel<PageRedirect>
    {
        private readonly IAccountService _accountService;
        private PageRedirect _pageRedirect;

        public SignInViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IAccountService accountService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _accountService = accountService;
        }

        protected override Task InitCode(PageRedirect pageRedirect)
        {
            _pageRedirect = pageRedirect;
            LoginStatusText = null;
            return Task.CompletedTask;
        }

        [Required(ErrorMessage = "Please enter your email"), EmailAddress(ErrorMessage = "Please enter a valid email")]
        public string Email { get; set; }

        [Required(ErrorMessage = "Please enter your password")]
        public string Password { get; set; }

        private string _loginStatusText;
        public string LoginStatusText
        {
            get => _loginStatusText;
            set
            {
                _loginStatusText = value;
                OnPropertyChanged(nameof(LoginStatusText));
            }
        }

        public async Task ExecuteSignIn()
        {
            IsBusy = true;
            try
            {
                var result = await _accountService.SignIn(Email, Password);
                if (!result.Success)
                {
                    LoginStatusText = result.Message;
                    return;
                }

                await _navService.HidePopup();
                if (_pageRedirect?.PageViewModel != null)
                {
                    await _navService.LoginRedirect(_pageRedirect);
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error signing in", ex);
                LoginStatusText = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private Command _cmdGoToRegistration;
        public Command CmdGoToRegistration => _cmdGoToRegistration ?? (_cmdGoToRegistration = new Command(async () =>
        {
            await _navService.HidePopup();
            await _navService.NavigateTo<RegistrationViewModel, PageRedirect>(_pageRedirect, true);
        }));
    }
}
