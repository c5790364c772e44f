using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Base of the page view models: holds the five core services and runs the page's start-up
    /// work through Init.
    /// </summary>
    public class BaseViewModel : BasicViewModel
    {
        protected INavService _navService;
        protected IDialogService _dialogService;
        protected ILoggingApiService _loggingApiService;
        protected IConfigurationDataService _configurationDataService;
        protected ILocalStorageService _localStorageService;

        public BaseViewModel(INavService navService,
                             IDialogService dialogService,
                             ILoggingApiService loggingApiService,
                             IConfigurationDataService configurationDataService,
                             ILocalStorageService localStorageService)
        {
            _navService = navService;
            _dialogService = dialogService;
            _loggingApiService = loggingApiService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
        }

        /// <summary>
        /// Set once the allergy notice has been shown, so it appears once per run.
        /// </summary>
        protected static bool AllergyPopupDisplayed { get; set; }

        private bool _canExecuteGoBack = true;
        public bool CanExecuteGoBack
        {
            get => _canExecuteGoBack;
            set
            {
                _canExecuteGoBack = value;
                OnPropertyChanged(nameof(CanExecuteGoBack));
            }
        }

        public virtual async Task Init()
        {
            await SSKInit();
            await InitCode();
        }

        protected virtual Task SSKInit()
        {
            return Task.CompletedTask;
        }

        protected virtual Task InitCode()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// True, after sending the user back to the start, when no sales channel, country, branch
        /// or menu has been chosen yet.
        /// </summary>
        protected async Task<bool> InvalidBasicDataLeavePage()
        {
            if (await _localStorageService.GetData<int>(DataName.SalesChannelID) <= 0
                || await _localStorageService.GetData<byte>(DataName.CountryID) == 0
                || await _localStorageService.GetData<int>(DataName.BranchID) <= 0
                || await _localStorageService.GetData<int>(DataName.MenuID) <= 0)
            {
                IsBusy = false;
                await _navService.NavigateTo<LandingPageViewModel>(true);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A view model that is started with a parameter.
    /// </summary>
    public class BaseViewModel<T> : BaseViewModel
    {
        public BaseViewModel(INavService navService,
                             IDialogService dialogService,
                             ILoggingApiService loggingApiService,
                             IConfigurationDataService configurationDataService,
                             ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        public async Task Init(T parameter)
        {
            await SSKInit();
            await InitCode(parameter);
        }

        protected virtual Task InitCode(T parameter)
        {
            return Task.CompletedTask;
        }
    }
}
