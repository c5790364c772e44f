using System;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// One menu item: its options, extras and quantity, and adding it to the basket.
    /// </summary>
    public class ProductDetailsPageViewModel : BaseViewModel<int>
    {
        private readonly IBagService _bagService;

        public ProductDetailsPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBagService bagService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
        }

        /// <summary>
        /// Raised when an option's own options are all given up, so the option is no longer chosen.
        /// </summary>
        public event Action<OptionItemUIModel> CancelOptionPopup;

        /// <summary>
        /// Raised when an option is chosen, so its group's message goes.
        /// </summary>
        public event Action<OptionItemUIModel> ChangeOptionState;

        /// <summary>
        /// Loads the menu item with its option groups; a group that must be chosen carries the
        /// message shown when it is not.
        /// </summary>
        protected override async Task InitCode(int menuItemID)
        {
            IsBusy = true;
            ProductQuantity = 1;
            try
            {
                Product = await _configurationDataService.GetProductDetails(menuItemID);
                foreach (var group in Product.ProductOptions.Where(g => g.ForcedChoice))
                {
                    group.SelectOptionRequiredErrorMsg = $"{group.Title} is required";
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            IsBusy = false;
        }

        private ProductDetailsUIModel _product;
        public ProductDetailsUIModel Product
        {
            get => _product;
            private set
            {
                _product = value;
                OnPropertyChanged(nameof(Product));
            }
        }

        public int ProductQuantity { get; set; } = 1;

        /// <summary>
        /// An option with options of its own shows them in a popup; any other option that changed
        /// clears its group's message.
        /// </summary>
        public async Task ExecuteOptionChanged(XSelectionGroupResultModel result)
        {
            var option = result?.ChangedItem;
            if (option?.ChildOption?.OptionItems?.Count > 0)
            {
                await _navService.Popup<OptionItemOptionsViewModel, OptionItemUIModel>(option);
            }
            else if (option != null)
            {
                ChangeOptionState?.Invoke(option);
            }
        }

        /// <summary>
        /// An option counts as chosen while one of its own options is, and lists them.
        /// </summary>
        public void ExecuteChildOptionChanged(OptionItemUIModel option)
        {
            var chosen = option.ChildOption.OptionItems.Where(o => o.IsSelected).ToList();
            option.IsChecked = chosen.Count > 0;
            option.Quantity = option.IsChecked ? 1 : 0;
            option.SelectedChildOptionsStr = string.Join(", ", chosen.Select(o => o.Name));
            (option.IsChecked ? ChangeOptionState : CancelOptionPopup)?.Invoke(option);
        }

        /// <summary>
        /// Adds the product with its chosen options, and their own chosen options, to the bag and
        /// closes the product.
        /// </summary>
        public async Task ExecuteAddToCartClickedCommand()
        {
            var options = Product.SelectedOptions
                .SelectMany(o => new[] { o }.Concat(o.ChildOption?.OptionItems.Where(c => c.IsSelected) ?? Enumerable.Empty<OptionItemUIModel>()))
                .ToList();
            await _bagService.AddToBag(Product, ProductQuantity, options, false);
            _bagService.BagHasChanged?.Invoke();
            await _navService.HidePopup();
        }
    }
}
