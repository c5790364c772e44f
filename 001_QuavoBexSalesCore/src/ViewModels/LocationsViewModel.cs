using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The locations page: choose how to order, then find and choose a branch.
    /// </summary>
    public class LocationsViewModel : BaseViewModel
    {
        protected readonly IBrowserService _browserService;
        protected readonly IPostcodeLookupService _postcodeLookupService;
        protected readonly IEnvironmentInfoService _environmentInfoService;
        protected readonly ILocationService _locationService;
        protected readonly IBagService _bagService;
        protected readonly IAccountService _accountService;
        protected readonly ISalesChannelService _salesChannelService;

        /// <summary>
        /// True when the page is reached while placing an order rather than from the start.
        /// </summary>
        protected bool _isInSalesProcess;

        public LocationsViewModel(INavService navService, IDialogService dialogService, IBrowserService browserService, ILoggingApiService loggingApiService, IPostcodeLookupService postcodeLookupService,
                                  IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IEnvironmentInfoService environmentInfoService, ILocationService locationService, IBagService bagService, IAccountService accountService,
                                  IEnvironmentInfoService infoService, ISalesChannelService salesChannelService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _browserService = browserService;
            _postcodeLookupService = postcodeLookupService;
            _environmentInfoService = environmentInfoService;
            _locationService = locationService;
            _bagService = bagService;
            _accountService = accountService;
            _salesChannelService = salesChannelService;
        }

        private bool _backArrowVisible;
        public bool BackArrowVisible
        {
            get => _backArrowVisible;
            set
            {
                _backArrowVisible = value;
                OnPropertyChanged(nameof(BackArrowVisible));
            }
        }
    }
}
