using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The app's frame: its tabs and the basket button.
    /// </summary>
    public class IndexTabbedPageViewModel : BaseViewModel
    {
        public IndexTabbedPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        private bool _tabsEnabled = true;
        public bool TabsEnabled
        {
            get => _tabsEnabled;
            set
            {
                _tabsEnabled = value;
                OnPropertyChanged(nameof(TabsEnabled));
            }
        }
    }
}
