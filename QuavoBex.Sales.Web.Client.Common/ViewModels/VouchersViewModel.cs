/*
 * Fetches the voucher list for the current system on init, and one voucher's details on demand,
 * from the web configuration data service. Failures are caught and turned into
 * PageExceptionMessage, and the list or details held before stay in place.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class VouchersViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;
        private readonly Core.Classes.Globals _globals;

        public List<VouchersListDto> VouchersMgmtList { get; set; } = new List<VouchersListDto>();

        [CascadingParameter]
        public RetentionScheme RetentionSchemeDto { get; set; }  = new RetentionScheme();

        /// <summary>
        /// Once a failure sets this message, nothing shown here clears it, even after a later
        /// success.
        /// </summary>
        public string PageExceptionMessage { get; private set; } = string.Empty;


        #region Dtos

        public VoucherDetailsDto VoucherDetailsDto { get; set; } = new VoucherDetailsDto();


        #endregion Dtos

        public VouchersViewModel(
            Core.ServiceInterfaces.INavService navService,
            Core.ServiceInterfaces.IDialogService dialogService,
            Core.ServiceInterfaces.ILoggingApiService loggingApiService,
            Core.ServiceInterfaces.IConfigurationDataService configurationDataService,
            Core.ServiceInterfaces.ILocalStorageService localStorageService,
            NavigationManager navigationManager,
            Core.Classes.Globals globals)
            : base(navService,
                  dialogService,
                  loggingApiService,
                  configurationDataService,
                  localStorageService)
        {
            // The injected configuration service must also implement IWebConfigurationDataService,
            // or this cast throws InvalidCastException during construction.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
            _globals = globals;
        }

        public event System.Action OnChange;

        protected override async Task InitCode()
        {
            try
            {
                // IsBusy is not set here, although the catch block clears it.
                VouchersMgmtList = await _webConfigurationDataService.GetVoucherListBySystemID();
            }
            catch (System.Exception)
            {
                base.IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }
        }

        public async Task GetVoucherDetails(int voucherID)
        {
            try
            {
                base.IsBusy = true;
                // The current details object gets an empty order list first, so if the fetch
                // throws, the view keeps the previous voucher with no order lines.
                VoucherDetailsDto.VoucherOrderDetails = new List<VoucherOrderDetailsDto>();
                VoucherDetailsDto = await _webConfigurationDataService.GetVoucherDetails(voucherID);
                base.IsBusy = false;
            }
            catch (System.Exception)
            {
                base.IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }
        }
    }
}
