/*
 * Handles the result of a code scan made from the bag page. InitCode loads the stored branch ID.
 * Each scan passed to ScanCompeleteCommand is checked against that branch as a service-charge
 * discount code. A match is reported through the bag service delegate and ScanIsComplete, and
 * anything else through InvalidQrCode. ApplyScannedCodeAsVoucher and NavigateToBagPage both return
 * to the previous page.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class ScanCodePageViewModel: BaseViewModel<BagUIModel>
    {
        IBagService _bagService;
        int _branchID;
        public ScanCodePageViewModel(INavService navService, IDialogService dialogService,
            ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, 
            ILocalStorageService localStorageService, IBagService bagService)
            : base(navService, dialogService,loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
        }

        protected override async Task InitCode(BagUIModel bag)
        {
            // The check in ExecuteScanCompelete uses this value, which stays at 0 until InitCode
            // finishes.
            _branchID = await _localStorageService.GetData<int>(DataName.BranchID);
        }
        public Action ScanIsComplete { get; set; }
        public Action<string> InvalidQrCode { get; set; }

        async Task ExecuteScanCompelete(string result)
        {
            IsBusy = true;

            try
            {
                if (await _configurationDataService.CheckServiceChargeDiscount(_branchID, result))
                {
                    _bagService.RemoveServiceChargeComplete?.Invoke(result);
                    ScanIsComplete?.Invoke();
                }
                else
                {
                    InvalidQrCode?.Invoke(result);
                }
            }
            catch (Exception)
            {
                InvalidQrCode?.Invoke(result);
            }

            IsBusy = false;
        }

        public void ApplyScannedCodeAsVoucher(string code)
        {
            // The code is handed to the bag service's delegate before the page is left.
            _bagService.ApplyScannedDiscountCode.Invoke(code);
            _navService.GoBack(false);
        }

        public void NavigateToBagPage()
        {
            _navService.GoBack(false);
        }

        Command<string> scanCompeleteCommand;
        public Command<string> ScanCompeleteCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return scanCompeleteCommand ??
                   (scanCompeleteCommand = new Command<string>(async (string result) => await ExecuteScanCompelete(result)));
            }
        }
    }
}
