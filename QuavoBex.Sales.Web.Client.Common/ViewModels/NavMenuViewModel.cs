/*
 * Supplies the navigation menu with the current branch and the setting flags that decide which
 * items it shows. InitCode receives the encoded branch ID, stores it in local storage and keeps a
 * copy. GetInitialSetting is called separately and reads three system settings as booleans. Only
 * ManagePerBranch is also written to local storage. The restaurant name comes from the system ID.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Extensions;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class NavMenuViewModel : BaseViewModel<string>
    {
        IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        public NavMenuViewModel(INavService navService,
          IDialogService dialogService,
          ILoggingApiService loggingApiService,
          IConfigurationDataService configurationDataService,
          ILocalStorageService localStorageService,
          Globals globals
          )
          : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService) configurationDataService;
            _localStorageService = localStorageService;
            _globals = globals;
        }

        public string BranchIdEncode { get; set; }
        public bool ManageSetting { get; set; }
        public bool ShowGeneralFeedbacks { get; set; }
        public bool ShowOrderFeedbacks { get; set; }
        /// <summary>
        /// Casts SystemID to the Systems enum and passes its name to SplitCamelCase. An ID with no
        /// matching member produces the number as text.
        /// </summary>
        public string RestaurantName => ((Systems) _globals.SystemID).ToString().SplitCamelCase();

        protected override async Task InitCode(string id)
        {
            // The ID is stored before the property is set, so anything reading
            // DataName.BranchIdEncode from storage gets the same value.
            await _localStorageService.SetData(DataName.BranchIdEncode, id);
            BranchIdEncode = id;
        }

        public async Task GetInitialSetting()
        {
            // Each setting arrives as text. bool.TryParse gives false for null, empty or anything
            // other than "true" or "false", ignoring case, so a missing setting hides its menu
            // option.
            var managePerBranch = await _webConfigurationDataService.GetSettingsValueBySystemId("ManagePerBranch");
            bool.TryParse(managePerBranch, out var result);
            ManageSetting = result;
            // Of the three flags, only this one is stored in local storage.
            await _localStorageService.SetData(DataName.ManagePerBranch, result);

          var userFeedbackGeneral=  await _webConfigurationDataService.GetSettingsValueBySystemId(SettingNameEnum.UserFeedbackGeneral.ToString());
            bool.TryParse(userFeedbackGeneral, out var showGeneralFeedbacks);
            ShowGeneralFeedbacks = showGeneralFeedbacks;

          var userFeedbackPostOrder=  await _webConfigurationDataService.GetSettingsValueBySystemId(SettingNameEnum.UserFeedbackPostOrder.ToString());
            bool.TryParse(userFeedbackPostOrder, out var showOrderFeedbacks);
            ShowOrderFeedbacks = showOrderFeedbacks;
        }
    }
}
