/*
 * Shows a collection of Instagram posts and opens the product page for a tapped item. InitCode
 * fills InstagramItemUIModels from the configuration data service only while the collection is
 * still unset. ViewProductCmd hands the ProductID of the model it receives to the product service,
 * which performs the navigation.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class ShopOurInstagramPageViewModel: BaseViewModel
    {
        IProductService _productService;
        public ShopOurInstagramPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService,
            IProductService productService)
            :base(navService,  dialogService,  loggingApiService,  configurationDataService,  localStorageService)
        {
            _productService = productService;
        }

        protected override async Task InitCode()
        {
            // The list is fetched only while the collection is null, so returning to the page
            // keeps the items already loaded.
            if(InstagramItemUIModels == null)
            {
                IsBusy = true;
                var instagramItems = await _configurationDataService.InstamPostProductsUI();
                InstagramItemUIModels = new ObservableCollection<InstagramItemUIModel>(instagramItems);
                IsBusy = false;
            }
        }

        private ObservableCollection<InstagramItemUIModel> _instagramItemUIModels;
        public ObservableCollection<InstagramItemUIModel> InstagramItemUIModels
        {
            get
            {
                return _instagramItemUIModels;
            }
            set
            {
                _instagramItemUIModels = value;
                // The whole collection is replaced rather than added to, so this notification is
                // what lets the binding pick up the new instance.
                OnPropertyChanged(nameof(InstagramItemUIModels));
            }
        }

        Command _viewProductCmd;
        public Command ViewProductCmd
        {
            get
            {
                // The command is built on first access. It takes an InstagramPlusBtnCtrlUIModel
                // argument even though the property is typed as Command.
                return _viewProductCmd ??
                   (_viewProductCmd = new Command<InstagramPlusBtnCtrlUIModel>(async (InstagramPlusBtnCtrlUIModel instaPlus) => await ExecuteViewProduct(instaPlus)));
            }
        }

        async Task ExecuteViewProduct(InstagramPlusBtnCtrlUIModel instagramPlusBtn)
        {
            await _productService.NavigateToProductPage(instagramPlusBtn.ProductID);
        }
    }
}
