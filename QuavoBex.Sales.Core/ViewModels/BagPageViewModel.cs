using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The basket: its lines, quantities and totals, and going on to the checkout.
    /// </summary>
    public class BagPageViewModel : BaseViewModel
    {
        private readonly IBagService _bagService;

        public BagPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBagService bagService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            Bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);
            await ShowTotals();
            IsBusy = false;
        }

        public BagUIModel Bag { get; private set; }

        public string ServiceChargelblText => "Service Charge";

        public string Currency { get; private set; }

        public decimal ServiceCharge { get; private set; }

        public decimal Total { get; private set; }

        /// <summary>
        /// The backend checks the bag for the stored branch and sales channel and works out its
        /// service charge; the total follows from it.
        /// </summary>
        private async Task ShowTotals()
        {
            try
            {
                Bag.BranchID = await _localStorageService.GetData<int>(DataName.BranchID);
                Bag.SalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
                Bag.ServiceCharge = Bag.HasItems ? (await _configurationDataService.ValidateBag(Bag)).ServiceCharge : decimal.Zero;
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            Currency = Bag.CurrencySymbol;
            ServiceCharge = Bag.ServiceCharge;
            Total = Bag.Total;
            OnPropertyChanged(nameof(Total));
        }

        private Command<BagOrderItemUIModel> _cmdQuantityChangedCommand;

        /// <summary>
        /// The line already carries its new quantity; a line at zero leaves the bag.
        /// </summary>
        public Command<BagOrderItemUIModel> CmdQuantityChangedCommand => _cmdQuantityChangedCommand ?? (_cmdQuantityChangedCommand = new Command<BagOrderItemUIModel>(async item =>
        {
            Bag.AddItemToOrder(item, true);
            await _bagService.UpdateBagLocalStorage(Bag);
            _bagService.BagHasChanged?.Invoke();
            await ShowTotals();
        }));

        private Command<bool> _cmdCheckout;

        /// <summary>
        /// The checkout asks a signed-out customer to sign in first.
        /// </summary>
        public Command<bool> CmdCheckout => _cmdCheckout ?? (_cmdCheckout = new Command<bool>(async parameter =>
            await _navService.NavigateTo<CheckoutPageViewModel, bool>(parameter, true)));
    }
}
