/*
 * Backs a popup that shows a customer's rewards, passed in as a dictionary of id to text.
 * SetIdNameList splits each text into a two-part pair for RewardsList and returns the dictionary
 * unchanged. The popup shows no close button, and selecting an item does nothing. Cancelling hides
 * the popup without re-running the previous page's setup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class CustomerRewardsListViewModel : BasePopupListViewModel<Dictionary<int, string>>
    {
        #region Contractors

        public CustomerRewardsListViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        { 
        }

        /// <summary>
        /// Only stores the dictionary; the display pairs in RewardsList are built in SetIdNameList.
        /// </summary>
        protected override async Task InitCode(Dictionary<int, string> rewards)
        {
           Rewards= rewards;
        }

        #endregion Contractors

        #region Properties 'PopChangeUILanguage'

        private Dictionary<int, string> _rewards; 
        public Dictionary<int, string> Rewards {
            get => _rewards; 
              private set
            {
                _rewards = value;
                OnPropertyChanged(nameof(Rewards));
            }
        }

        private List<KeyValuePair<string, string>> _rewardsList;
        public List<KeyValuePair<string, string>> RewardsList
        {
            get => _rewardsList;
              private set
            {
                _rewardsList = value;
                OnPropertyChanged(nameof(RewardsList));
            }
        }        
        
        #endregion Properties 'PopChangeUILanguage'

        #region Commands 'PopChangeUILanguage'

        protected override async Task ExecuteCancelPopup()
        {
            await _navService.HidePopup(callLastPageInit: false);
        }

        /// <summary>
        /// The dictionary passed in is used as it is.
        /// </summary>
        protected override async Task<Dictionary<int, string>> SetIdNameList(Dictionary<int, string> parameter)
        {
            // Each value is split on '-': the part before the first dash becomes the key and the
            // part after it the value. For example, "Gold-Free coffee" gives ("Gold", "Free
            // coffee"). Text after a second dash is dropped, and text with no dash gets an empty
            // key.
            _rewardsList = new List<KeyValuePair<string, string>>();
            foreach (var item in parameter)
            {
                var itemValue = item.Value.Split('-');
                if (itemValue.Count() > 1)
                    _rewardsList.Add(new KeyValuePair<string, string>(itemValue[0], itemValue[1]));
                else
                    _rewardsList.Add(new KeyValuePair<string, string>("", itemValue[0]));
            }
            // The list is built in the field first and then assigned through the property, so the
            // change notice fires once with the finished list.
            RewardsList = _rewardsList;
            return await Task.Run(() => parameter);
        }

        protected override async Task<bool> SetShowCloseButton()
        {
            return false;
        }

        protected override Task ExecuteSelecListItem(KeyValuePair<int, string> listItem)
        {
            return Task.CompletedTask;
        }

        #endregion Commands 'PopChangeUILanguage'
    }
}
