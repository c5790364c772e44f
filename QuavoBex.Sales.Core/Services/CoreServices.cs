/*
 * Gathers six shared dependencies, received through the constructor, into one object that callers
 * can pass around and read from. Each one is exposed through a get-only property over its private
 * field.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Core.Services
{
    public class CoreServices : ICoreService
    {
        /// <summary>
        /// These fields are assigned only in the constructor, and no setters exist, so the
        /// references cannot be swapped later.
        /// </summary>
        private INavService _navService;
        private IDialogService _dialogService;
        private ILoggingApiService _loggingApiService;
        private IConfigurationDataService _configurationDataService;
        private ILocalStorageService _localStorageService;
        private Classes.Globals _globals;

        /// <summary>
        /// The getters return the stored reference as given; a null argument comes back as null,
        /// since nothing here checks for it.
        /// </summary>
        public INavService NavService { get => _navService; }
        public IDialogService DialogService { get => _dialogService; }
        public ILoggingApiService LoggingApiService { get => _loggingApiService; }
        public IConfigurationDataService ConfigurationDataService { get => _configurationDataService; }
        public ILocalStorageService LocalStorageService { get => _localStorageService; }
        public Classes.Globals Globals { get => _globals; }



        /// <summary>
        /// The parameter order (nav, local storage, configuration, logging, dialog, globals)
        /// differs from the field order, so positional callers must follow this order.
        /// </summary>
        public CoreServices(INavService navService, 
            ILocalStorageService localStorageService, 
            IConfigurationDataService configurationDataService, 
            ILoggingApiService loggingApiService, 
            IDialogService dialogService, Classes.Globals globals)
        {
            _navService = navService;
            _dialogService = dialogService;
            _loggingApiService = loggingApiService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
            _globals = globals;
        }
    }
}
