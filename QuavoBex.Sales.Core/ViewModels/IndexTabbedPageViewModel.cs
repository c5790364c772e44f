/*
 * Keeps the basket button of the app's frame in step with the stored bag. The constructor
 * subscribes to the bag service's change event, and Init shows the bag once. Both go through
 * ShowBag, which reads the bag again from local storage each time.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The app's frame: its tabs and the basket button with the bag's item count and total.
    /// </summary>
    public class IndexTabbedPageViewModel : BaseViewModel
    {
        public IndexTabbedPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBagService bagService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            bagService.BagHasChanged += async () => await ShowBag();
        }

        protected override Task InitCode()
        {
            return ShowBag();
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

        private string _bagBadgeText;
        public string BagBadgeText
        {
            get => _bagBadgeText;
            set
            {
                _bagBadgeText = value;
                OnPropertyChanged(nameof(BagBadgeText));
            }
        }

        public string BagCurrencyText { get; private set; }

        public string BagTotalText { get; private set; }

        private async Task ShowBag()
        {
            // With no stored bag, an empty model is used, so the button still gets its texts.
            var bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag) ?? new BagUIModel();
            BagCurrencyText = bag.CurrencySymbol;
            // A total shows only when there are items, with two decimals, for example 12.5 as
            // 12.50.
            BagTotalText = bag.HasItems ? bag.Total.ToString("0.00") : null;
            // This is set last because its setter raises the shared change event, so a re-render
            // sees the currency and total set above; a null count shows as 0.
            BagBadgeText = (bag.BagItemCount ?? 0).ToString();
        }
    }
}
