/*
 * Abstract base for self-service kiosk pages that builds shared session state from the page's
 * query string. SSKInit reads UID, branchID, countryID and langID through the navigation service.
 * When all four are present, it replaces the bag with a new one for that system and branch,
 * records the system in Globals and in the navigation service, and stores the branch, country and
 * language IDs in local storage. If any value is missing, it sends the user to the exception page
 * instead.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public abstract class SSKBaseViewModel : BaseViewModel
    {
        protected IWebNavigationService _webNavService { get; }
        protected readonly IMenuService _menuService;
        protected IBagService _bagService;
        protected readonly Globals _globals;
        private NavigationManager _navigationManager;
        private string _logoImage;
        private string sskResturantName;
        private ObservableCollection<ShopCategoriesListItemUIModel> _categoriesList;

        public SSKBaseViewModel(IWebNavigationService webNavService, IDialogService dialogService,
                                                    ILoggingApiService loggingApiService,
                                                    IConfigurationDataService configurationDataService,
                                                    ILocalStorageService localStorageService,
                                                    IMenuService menuService, IBagService bagService, NavigationManager navigationManager, Globals globals) :
                                                                base(webNavService, dialogService,
                                                                         loggingApiService, configurationDataService, localStorageService)
        {
            _webNavService = webNavService;
            _bagService = bagService;
            _globals = globals;
            _menuService = menuService;
            _navigationManager = navigationManager;
        }

        protected override async Task SSKInit()
        {
            IsBusy = true;
            // Example: a query of UID=5, branchID=12, countryID=44, langID=1 gives a bag with
            // SystemID 5 and BranchID 12, sets Globals.SystemID to 5, and stores the IDs 12, 44
            // (as a byte) and 1.
            string SystemID = _webNavService.QueryUri("UID");
            string BranchID = _webNavService.QueryUri("branchID");
            string countryID = _webNavService.QueryUri("countryID");
            string LangID = _webNavService.QueryUri("langID");
            if (!string.IsNullOrEmpty(SystemID) && !string.IsNullOrEmpty(BranchID) && !string.IsNullOrEmpty(countryID) && !string.IsNullOrEmpty(LangID))
            {
                // The old bag is cleared before the new one is created, so items from an earlier
                // kiosk session do not carry over. The new bag is written to local storage before
                // the remaining IDs. Non-numeric values make int.Parse or byte.Parse throw, and a
                // countryID above 255 overflows the byte.
                await _bagService.ClearBag();
                _bagService.Bag = new BagUIModel();
                _bagService.Bag.SystemID = int.Parse(SystemID);
                _bagService.Bag.BranchID = int.Parse(BranchID);
                await _localStorageService.SetData(DataName.Bag, _bagService.Bag);
                _globals.SystemID = int.Parse(SystemID);
                _webNavService.SetPageRegistrationSystem(_globals.SystemID);
                await _localStorageService.SetData(DataName.BranchID, int.Parse(BranchID));
                await _localStorageService.SetData(DataName.CountryID, byte.Parse(countryID));
                await _localStorageService.SetData(DataName.LanguageID, int.Parse(LangID));
            }
            else
            {
                // forceLoad false keeps this as client-side navigation, without reloading the app.
                _navigationManager.NavigateTo("ExceptionPage", false);
            }
            IsBusy = false;
        }
        #region Public Property
        public string LogoImage
        {
            get { return _logoImage; }
            set
            {
                _logoImage = "/assets/images/logo.svg"; OnPropertyChanged();
            }
        }


        public string SSKResturantName
        {
            get { return sskResturantName; }
            set
            {
                sskResturantName = value;
                OnPropertyChanged();
            }
        }



        public ObservableCollection<ShopCategoriesListItemUIModel> CategoriesList
        {
            get
            {
                return _categoriesList;
            }

            set
            {

                // Assigning any value reloads the field from the menu service's current Categories
                // and raises the change notification; the assigned value itself is not stored.
                _categoriesList = _menuService.Categories;

                OnPropertyChanged();
            }
        }
        #endregion
    }
}
