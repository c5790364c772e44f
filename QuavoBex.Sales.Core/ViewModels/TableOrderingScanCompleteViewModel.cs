/*
 * Shows the result of a table QR scan. InitCode validates the scanned model and either shows it
 * through TableOrderingUI or sends the user back to scan again. Continue saves the branch ID, runs
 * the model's completion callback and replaces this page with the categories page. Rescan reopens
 * the table ordering page and passes the same completion callback along.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class TableOrderingScanCompleteViewModel : BaseViewModel<TableOrderingUIModel>
    {
        private TableOrderingUIModel tableOrderingUI;
        private Command continueToOrderClicked;
        private Command rescanClicked;

        public TableOrderingUIModel TableOrderingUI
        {
            get => tableOrderingUI;
            private set
            {
                tableOrderingUI = value;
                OnPropertyChanged(nameof(TableOrderingUI));
            }
        }

        public TableOrderingScanCompleteViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService
            ) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {            
        }

        protected override async Task InitCode(TableOrderingUIModel scannedTable)
        {
            IsBusy = true;

            // A scan is rejected if the branch ID is below 1, or the table number is null, blank,
            // or "0" after trimming. For example, " 0 " is rejected and "10" is accepted.
            if( scannedTable.BranchID < 1 ||
                string.IsNullOrWhiteSpace(scannedTable.TableNumber) ||
                scannedTable.TableNumber.Trim()=="0")
            {
                var scannedInfoSerialized = JsonConvert.SerializeObject(scannedTable);
                System.Console.WriteLine($"Fabrikam QR Scan is wrong. table data: {scannedInfoSerialized}" );
                // The field is set without a property-change notification, so GoToScanAgain can
                // read the callback while the view never shows the rejected data.
                tableOrderingUI = scannedTable;
                await GoToScanAgain();
                IsBusy = false;
                return;
            }

            TableOrderingUI = scannedTable;

            IsBusy = false;
        }

        public Command ContinueToOrderClicked => continueToOrderClicked ?? (
           continueToOrderClicked = new Command(async () =>
           {
               await GoToCategories();
           }));

        public Command RescanClicked => rescanClicked ?? (
           rescanClicked = new Command(async () =>
           {
               await GoToScanAgain();
           }));

        public async Task GoToCategories()
        {
            // TableOrderingUI is only set by a scan that passed validation, and this method reads
            // it without a null check.
            await _localStorageService.SetData(Core.ServiceInterfaces.DataName.BranchID, TableOrderingUI.BranchID);
            // The completion callback runs before any views are removed or opened.
            if (TableOrderingUI.OnScanCompletion != null)
            {
                TableOrderingUI.OnScanCompletion.Invoke();
            }
            // One view is removed before the categories page is opened and another after it, in
            // that order.
            await _navService.RemoveLastView();
            await _navService.NavigateTo<CategoriesPageViewModel>(true);
            await _navService.RemoveLastView();
        }

        public async Task GoToScanAgain()
        {
            // The callback is read from the field, not the property, so it works after a failed
            // validation too. Passing it on lets a later successful scan still run it.
            await _navService.NavigateTo<TableOrderingViewModel, System.Action>(tableOrderingUI.OnScanCompletion,  true);
        }
    }
}
