/*
 * Prepares the category page for the current sales channel and branch. It reads the channel,
 * branch and country from local storage, fills in the first listed location when no branch is
 * stored, and resolves and stores the menu id. It then loads that menu's categories. A menu with
 * exactly one category opens the product list straight away; otherwise each category becomes a
 * list item with a sized background image. Tapping a category sends the whole list to the product
 * list, with the tapped one marked active and placed first.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class CategoriesPageViewModel : BaseViewModel
    {
        private readonly IPhotoService _photoService;
        #region Contractors

        public CategoriesPageViewModel(
            IPhotoService photoService,
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService)
            : base(navService,
                   dialogService, loggingApiService,
                   configurationDataService, localStorageService)
        {
            _photoService = photoService;
        }

        #endregion Contractors

        #region Override Methods 'Navigationable'

        /// <summary>
        /// The steps run in this order because each feeds the next: the settled branch id goes into
        /// the menu id lookup, and both the menu id and branch id go into the category query.
        /// </summary>
        protected override async Task InitCode()
        {
            IsBusy = true;
            _salesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
            var salesChannelType = await _localStorageService.GetData<SalesChannelType>(DataName.SalesChannelType);
            string branchName = null;
            int? branchId = null;

            // Item1 of the retina factor scales a base width of 192, so a factor of 2 gives an
            // imageWidth of 384 for the category images.
            var factor = _photoService.GetRetinaFactor().Item1;
            var imageWidth = (192 * factor);

            // Online shops skip the stored branch, so branchName stays null and the check below
            // always takes the first listed location for them.
            if (salesChannelType != SalesChannelType.ShopOnline)
            {
                branchName = await _localStorageService.GetData<string>(DataName.BranchName);
                branchId = await _localStorageService.GetData<int>(DataName.BranchID);
            }
            // The country id is stored as a byte and only narrows the location list used when no
            // branch is stored.
            var selectedCountryID = await _localStorageService.GetData<byte>(DataName.CountryID);

            if (branchId == null || branchId == 0 || string.IsNullOrEmpty(branchName))
            {
                // If the location list is empty, branchId stays null; the menu is then asked for
                // branch 0, and the base check below sends the user back to the start.
                var branch = (await _configurationDataService.LocationListItems(_salesChannelID, selectedCountryID)).FirstOrDefault();
                branchId = branch?.ItemID;
                branchName = branch?.LocationTitle;
                await _localStorageService.SetData(DataName.BranchID, branchId);
                await _localStorageService.SetData(DataName.BranchName, branchName);
            }

            // The previously stored menu id is passed to GetMenuID with the channel and branch,
            // and whatever comes back replaces the stored value; a null branch is sent as 0.
            var oldMenu= await _localStorageService.GetData<int>(DataName.MenuID);
            var menuId = await _configurationDataService.GetMenuID(_salesChannelID, branchId ?? 0, oldMenu);
            await _localStorageService.SetData(DataName.MenuID, menuId);

            if (await InvalidBasicDataLeavePage())
                return;

            var menuCategories = await _configurationDataService.GetMenuCategories(menuId, branchId.Value);

            // With a single category there is nothing to choose, so the product list opens at once
            // with that category active and RemoveLastView is called right after the navigation.
            // IsBusy is cleared here because the rest of the method is skipped.
            if (menuCategories.Count == 1)
            {
                var categories = new System.Collections.Generic.List<HeaderCategoriesListItemUIModel>();
                categories.Add(new HeaderCategoriesListItemUIModel {
                    ItemID = menuCategories[0].MenuCategoryID,
                    CategoryName = menuCategories[0].Name,
                    IsActive = true
                });
                await _navService.NavigateTo<ProductListViewModel, System.Collections.Generic.List<HeaderCategoriesListItemUIModel>>(categories, true);
                await _navService.RemoveLastView();
                IsBusy = false;
                return;
            }

            var dataVersion = await _localStorageService.GetData<System.Guid>(DataName.DataVersion);

            Categories = new ObservableCollection<ShopCategoriesListItemUIModel>();

            foreach (var category in menuCategories)
            {
                // Only the first image's path is used; a category with no images passes a null
                // name to GenerateImageQueryParams.
                var categoryImageName = category.Images.FirstOrDefault()?.FilePath;

                // Each image query is awaited in turn, so items are added in the same order the
                // menu returned them.
                ShopCategoriesListItemUIModel item = new ShopCategoriesListItemUIModel
                {
                    ItemID = category.MenuCategoryID,
                    ItemBtnMainText = category.Name,
                    ItemBgIMage = await _photoService.GenerateImageQueryParams(categoryImageName, imageWidth: imageWidth),
                };

                Categories.Add(item);
            }

            // An empty menu leaves the new, empty list in place and sets a message for the page to
            // show instead.
            if (Categories.Count == 0)
            {
                NoCategoriesMessage = "There are no categories in this sales channel.";
            }

            SalesChannelName = await _localStorageService.GetData<string>(DataName.SalesChannelName);

            // A missing branch name shows a prompt in place of the location title.
            LocationTitle = string.IsNullOrEmpty(branchName) ? "Choose location" : branchName;

            // A missing or non-boolean setting value makes TryParse leave showAllergiesPopup
            // false, so the popup is not shown.
            bool.TryParse(await _configurationDataService.GetSettingsValueBySystemId(SettingNameEnum.ShowAllergyPopup.ToString()), out bool showAllergiesPopup);

            // The busy state ends before the popup is awaited, not after it closes.
            IsBusy = false;
            if (showAllergiesPopup && !AllergyPopupDisplayed)
            {
                await _navService.Popup<AllergiesPopupViewModel>();
            }
        }

        #endregion Override Methods 'Navigationable'

        #region Properties

        #region SalesChannelName

        public string SalesChannelName
        {
            get { return _salesChannelName; }
            private set
            {
                _salesChannelName = value;
                OnPropertyChanged(nameof(SalesChannelName));
            }
        }

        #endregion SalesChannelName

        #region Categories

        private ObservableCollection<ShopCategoriesListItemUIModel> _categories = new ObservableCollection<ShopCategoriesListItemUIModel>();

        public ObservableCollection<ShopCategoriesListItemUIModel> Categories
        {
            get => _categories;
            private set
            {
                _categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }

        #endregion Categories

        #region LocationTitle

        public string LocationTitle
        {
            get { return _LocationTitle; }
            private set
            {
                _LocationTitle = value;
                OnPropertyChanged(nameof(LocationTitle));
            }
        }

        /// <summary>
        /// Set at the start of InitCode and used for the location and menu lookups.
        /// </summary>
        private int _salesChannelID;
        private string _salesChannelName;
        private string _LocationTitle;

        #endregion LocationTitle

        #region NoCategoriesMessage

        private string _noCategoriesMessage;

        public string NoCategoriesMessage
        {
            get { return _noCategoriesMessage; }
            private set
            {
                _noCategoriesMessage = value;
                OnPropertyChanged(nameof(NoCategoriesMessage));
            }
        }

        #endregion NoCategoriesMessage

        #region CmdSelectCategory

        private Command<int> _cmdSelectCategory;

        /// <summary>
        /// Every listed category is copied and only the tapped one is marked active.
        /// OrderByDescending is a stable sort, so the active item moves to the front and the rest
        /// keep their order. For example, categories 1, 2 and 3 with 2 tapped give 2, 1, 3.
        /// </summary>
        private async Task ExecuteSelectCategory(int menuCategoryID)
        {
            var categories = Categories.Select(c => new HeaderCategoriesListItemUIModel
            {
                ItemID = c.ItemID,
                CategoryName = c.ItemBtnMainText,
                IsActive = c.ItemID == menuCategoryID
            }).OrderByDescending(o => o.IsActive).ToList();

            await _navService.NavigateTo<ProductListViewModel, System.Collections.Generic.List<HeaderCategoriesListItemUIModel>>(categories, true);
        }

        public Command<int> CmdSelectCategory
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _cmdSelectCategory ?? (_cmdSelectCategory = new Command<int>(async (categoryID) => await ExecuteSelectCategory(categoryID)));
            }
        }

        #endregion CmdSelectCategory

        #endregion Properties
    }
}
