/*
 * Backs a popup that lists postcode lookup results and hands the chosen one back to the screen
 * that opened it. InitCode takes both the list and the command to run from the popup parameter.
 * Choosing an item closes the popup, then runs that command with the item.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class AddressesListPopupViewModel : BaseViewModel<AddressPopupParam>
    {
        /// <summary>
        /// InitCode must run before any selection, because this field is set only there.
        /// </summary>
        Command < AddressResult> _selectItemCommand;
        public AddressesListPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override async Task InitCode(AddressPopupParam addressParam)
        {
            IsBusy = true;
            Addresses = addressParam.addresses;
            _selectItemCommand = addressParam.ItemSelectCommand;
            IsBusy = false;
        }

        List<AddressResult> _addresses;
        public List<AddressResult> Addresses
        {
            get
            {
                return _addresses;
            }

            private set
            {
                _addresses = value;
                OnPropertyChanged(nameof(Addresses));
            }
        }
        Command<AddressResult> _selectAddress;
        public Command<AddressResult> SelectAddress => _selectAddress ?? (_selectAddress = new Command<AddressResult>(async (address) => await ExecuteAddressSelection(address)));

        async Task ExecuteAddressSelection(AddressResult address)
        {
            // The popup is hidden first, so the opener's command runs after the popup has closed.
            await _navService.HidePopup(false);
            _selectItemCommand.Execute(address);
        }
    }
}
