/*
 * Loads the POS system record for editing and saves it back through the web configuration data
 * service. Both operations set IsBusy while they work and report the outcome through ShowAlert,
 * AlertContent and AlertClass. A failure is logged with the SystemID from Globals and the
 * exception's message and stack trace, and it is not rethrown.
 */
namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    using System.Threading.Tasks;
    using QuavoBex.Sales.Core.Classes;
    using QuavoBex.Sales.Core.Models;
    using QuavoBex.Sales.Core.ServiceInterfaces;
    using QuavoBex.Sales.Core.ViewModels;
    using QuavoBex.Sales.Web.Client.Common.Services;

    public class SystemMangementViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;

        /// <summary>
        /// Bound to the edit form. UpdateSystemData sends whatever this object holds at the time.
        /// </summary>
        public PosSystem System { get; set; } = new PosSystem();
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }

        public SystemMangementViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            IWebConfigurationDataService webConfigurationDataService,
            Core.Classes.Globals globals)
            : base(navService,
                  dialogService,
                  loggingApiService,
                  configurationDataService,
                  localStorageService)
        {
            _webConfigurationDataService = webConfigurationDataService;
            _globals = globals;
        }

        protected override async Task InitCode()
        {
            try
            {
                IsBusy = true;
                // Hides any alert left over from an earlier load or save.
                ShowAlert = false;
                // Reset before the fetch, so if the fetch throws, the view holds an empty
                // PosSystem rather than the previous record.
                System = new PosSystem();
                System = await _webConfigurationDataService.GetSystemDataByID();
                IsBusy = false;
            }
            catch (global::System.Exception ex)
            {
                AlertContent = "oops something went wrong";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;

                _loggingApiService.TrackError(
                        $"error occurred while trying to InitCode in systemManagement viewmodel for systemid {_globals.SystemID} reason: {ex.Message}{ex.StackTrace}",
                        ex);

            }
        }
        /// <summary>
        /// The previous alert is not cleared first; the new outcome overwrites it.
        /// </summary>
        public async Task UpdateSystemData()
        {
            try
            {
                IsBusy = true;
                await _webConfigurationDataService.UpdateSystemData(System);
                AlertContent = "saved successfully";
                AlertClass = "alert-success";
                ShowAlert = true;
                IsBusy = false;
            }
            catch (global::System.Exception ex)
            {
                AlertContent = "oops something went wrong";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy =false;
                _loggingApiService.TrackError(
                    $"error occurred while trying to update system data for systemid {_globals.SystemID} reason: {ex.Message}{ex.StackTrace}",
                    ex);

            }
        }
    }
}
