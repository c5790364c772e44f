using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The signed-in customer's vouchers. From the checkout one is picked and handed to the bag;
    /// from the account pages they are only listed.
    /// </summary>
    public class VoucherListPopupViewModel : BaseViewModel<bool>
    {
        private readonly IBagService _bagService;

        public VoucherListPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBagService bagService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
        }

        protected override async Task InitCode(bool fromAccountPage)
        {
            IsBusy = true;
            var customerID = await _localStorageService.GetData<int>(DataName.CustomerID);
            Vouchers = customerID > 0 ? await _configurationDataService.GetCustomerVouchers(customerID) : new List<VoucherListUIModel>();
            IsBusy = false;
        }

        private IEnumerable<VoucherListUIModel> _vouchers = new List<VoucherListUIModel>();
        public IEnumerable<VoucherListUIModel> Vouchers
        {
            get => _vouchers;
            set
            {
                _vouchers = value ?? new List<VoucherListUIModel>();
                OnPropertyChanged(nameof(Vouchers));
                OnPropertyChanged(nameof(ShowVouchers));
            }
        }

        public bool ShowVouchers => Vouchers.Any();

        public string NoVoucherTxt => "You have no active promotions at the moment.";

        private Command<int> _cmdSelectVoucher;
        public Command<int> CmdSelectVoucher => _cmdSelectVoucher ?? (_cmdSelectVoucher = new Command<int>(async voucherID =>
        {
            await _navService.HidePopup();
            _bagService.ApplyVoucher?.Invoke(voucherID);
        }));
    }
}
