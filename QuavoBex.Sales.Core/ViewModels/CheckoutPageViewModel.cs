using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The checkout: time slot, delivery address, promotion, tip and notes, placing and paying the order.
    /// </summary>
    public class CheckoutPageViewModel : BaseViewModel
    {
        private readonly IBagService _bagService;
        private readonly IMapper _mapper;

        public CheckoutPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBagService bagService, IMapper mapper)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _bagService = bagService;
            _mapper = mapper;
        }

        /// <summary>
        /// The stored bag for the stored branch and channel, with what the branch offers for it;
        /// no time, address or promotion is chosen yet.
        /// </summary>
        protected override async Task InitCode()
        {
            OrderPlacedBag = null;
            Bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);
            SalesChannelType = await _localStorageService.GetData<SalesChannelType>(DataName.SalesChannelType);
            Bag.SalesChannelType = SalesChannelType;
            Bag.CustomerID = await _localStorageService.GetData<int>(DataName.CustomerID);
            Bag.BranchID = await _localStorageService.GetData<int>(DataName.BranchID);
            Bag.SalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
            Bag.VoucherUsedValue = Bag.StorePromotionUsedValue = decimal.Zero;
            Bag.DeliveryAddressID = null;
            _selectedDeliveryAddressID = 0;
            SelectedCollectionDeleiveryTime = null;
            StorePromotionDiscountText = null;
            _bagService.ApplyVoucher = voucherID => _ = ApplyVoucher(voucherID);
            try
            {
                CollectionTimes = await _configurationDataService.GetCollectionTimes(Bag.BranchID, Bag.SalesChannelID);
                var addresses = SalesChannelType == SalesChannelType.HOME_DELIVERY ? await _configurationDataService.GetCustomerAddresses(Bag.CustomerID) : new List<CustomerAddress>();
                CustomerAddresses = addresses.Where(a => a.IsArchived != true).Select(a => _mapper.Map<PersonalDetailsLocationItemUIModel>(a)).ToList();
                IsTipEnabled = bool.TryParse(await _configurationDataService.GetSettingsValueBySystemId("IsTipEnabled"), out var tipEnabled) && tipEnabled;
                IsIncrementEnabled = bool.TryParse(await _configurationDataService.GetSettingsValueBySystemId("IsTipIncrementEnabled"), out var incrementEnabled) && incrementEnabled;
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            await ShowTotals();
        }

        public BagUIModel Bag { get; private set; }

        public SalesChannelType SalesChannelType { get; private set; }

        public IEnumerable<CollectionTimeDto> CollectionTimes { get; private set; } = new List<CollectionTimeDto>();

        private DateTime? _selectedCollectionDeleiveryTime;
        public DateTime? SelectedCollectionDeleiveryTime
        {
            get => _selectedCollectionDeleiveryTime;
            set
            {
                _selectedCollectionDeleiveryTime = value;
                SelectCollectionDeleiveryTimeStateMsg = null;
            }
        }

        private string _selectCollectionDeleiveryTimeStateMsg;
        public string SelectCollectionDeleiveryTimeStateMsg
        {
            get => _selectCollectionDeleiveryTimeStateMsg;
            private set
            {
                _selectCollectionDeleiveryTimeStateMsg = value;
                OnPropertyChanged(nameof(SelectCollectionDeleiveryTimeStateMsg));
            }
        }

        public IEnumerable<PersonalDetailsLocationItemUIModel> CustomerAddresses { get; private set; } = new List<PersonalDetailsLocationItemUIModel>();

        public PersonalDetailsLocationItemUIModel SelectedDeliveryAddress { get; set; }

        private int _selectedDeliveryAddressID;

        /// <summary>
        /// Choosing one of the customer's addresses asks the backend for its delivery charge.
        /// </summary>
        public int SelectedDeliveryAddressID
        {
            get => _selectedDeliveryAddressID;
            set
            {
                _selectedDeliveryAddressID = value;
                SelectedDeliveryAddress = CustomerAddresses.FirstOrDefault(a => a.AddressID == value);
                Bag.DeliveryAddressID = SelectedDeliveryAddress?.AddressID;
                _ = ShowTotals();
            }
        }

        public bool IsTipEnabled { get; private set; }

        /// <summary>
        /// Whether a tip may also be given as a whole amount, besides a percentage.
        /// </summary>
        public bool IsIncrementEnabled { get; private set; }

        /// <summary>
        /// The discount of the store's promotion, on the bag being checked out or the order placed.
        /// </summary>
        public decimal StorePromotionDiscount => (Bag ?? OrderPlacedBag)?.StorePromotionUsedValue ?? decimal.Zero;

        public bool StorePromotionDiscountVisible => StorePromotionDiscount > decimal.Zero;

        public string StorePromotionDiscountText { get; private set; }

        /// <summary>
        /// The order back from its payment page.
        /// </summary>
        public BagUIModel OrderPlacedBag { get; private set; }

        public string OrderNumber { get; private set; }

        public string NotesTitle { get; private set; }

        public string NotesText { get; private set; }

        /// <summary>
        /// The backend works out the service charge and, for a delivery address, the delivery
        /// charge, or says why it cannot deliver there.
        /// </summary>
        private async Task ShowTotals()
        {
            try
            {
                var checkedBag = Bag.HasItems ? await _configurationDataService.ValidateBag(Bag) : Bag;
                Bag.ServiceCharge = checkedBag.ServiceCharge;
                Bag.DeliveryCharge = checkedBag.DeliveryCharge;
                Bag.DeliveryAddress = checkedBag.DeliveryAddress;
                if (!string.IsNullOrEmpty(checkedBag.FailureMessage))
                    await _dialogService.ShowMessage(checkedBag.FailureMessage, "Delivery Address");
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            OnPropertyChanged(nameof(Bag));
        }

        private Command _cmdShowVouchers;
        public Command CmdShowVouchers => _cmdShowVouchers ?? (_cmdShowVouchers = new Command(async () =>
            await _navService.NavigateTo<VoucherListPopupViewModel, bool>(false, true)));

        /// <summary>
        /// A promotion the store offers everyone is the store promotion, the customer's own voucher
        /// the voucher discount. Each takes a percentage of the subtotal, or its amount up to the
        /// subtotal, once the subtotal reaches its minimum.
        /// </summary>
        private async Task ApplyVoucher(int voucherID)
        {
            try
            {
                var voucher = (await _configurationDataService.GetCustomerVouchers(Bag.CustomerID))?.FirstOrDefault(v => v.VoucherID == voucherID);
                if (voucher == null)
                    return;
                if (Bag.Subtotal < voucher.MinimumOrderValue)
                {
                    await _dialogService.ShowMessage($"This promotion is for orders of {Bag.CurrencySymbol}{voucher.MinimumOrderValue:0.00} or more.", "Your Promotions");
                    return;
                }
                var discount = voucher.IsPercentageValue ? Math.Round(Bag.Subtotal * voucher.VoucherValue / 100, 2) : Math.Min(voucher.VoucherValue, Bag.Subtotal);
                if (voucher.CustomerID == null)
                {
                    Bag.StorePromotionUsedValue = discount;
                    StorePromotionDiscountText = voucher.VoucherDisplayText;
                }
                else
                {
                    Bag.VoucherUsedValue = discount;
                }
                OnPropertyChanged(nameof(Bag));
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
        }

        private Command _placeOrderCommand;
        public Command PlaceOrderCommand => _placeOrderCommand ?? (_placeOrderCommand = new Command(async () => await PlaceOrder()));

        /// <summary>
        /// With a time and, for delivery, an address, the backend creates the order and its
        /// checkout session, whose page the customer goes on to pay on; it comes back to this
        /// page's address followed by the order's id.
        /// </summary>
        private async Task PlaceOrder()
        {
            if (SelectedCollectionDeleiveryTime == null)
            {
                SelectCollectionDeleiveryTimeStateMsg = $"Please choose a {(SalesChannelType == SalesChannelType.HOME_DELIVERY ? "delivery" : "collection")} time.";
                return;
            }
            if (SalesChannelType == SalesChannelType.HOME_DELIVERY && Bag.DeliveryAddressID == null)
            {
                await _dialogService.ShowMessage("Please choose the address to deliver to.", "Delivery Address");
                return;
            }
            IsBusy = true;
            try
            {
                Bag.CollectionDeliveryTime = SelectedCollectionDeleiveryTime;
                var checkout = await _configurationDataService.PostBag(Bag, _navService.GetSiteUrl());
                IsBusy = false;
                if (checkout.OrderID == null)
                    await _dialogService.ShowMessage(checkout.FailureMessage, checkout.FailureMessageTitle);
                else
                    await _navService.NavigateTo<PrebuildCheckoutPageViewModel, CheckoutUrlDto>(checkout, true);
            }
            catch (OfflineException)
            {
                IsBusy = false;
                await _navService.ShowOfflinePage();
            }
        }

        /// <summary>
        /// The order coming back from its payment page: placed once paid, which empties the
        /// basket, else still unpaid.
        /// </summary>
        public async Task CompleteOnlineOrder(string orderID)
        {
            Bag = null;
            try
            {
                OrderPlacedBag = int.TryParse(orderID, out var id) ? await _configurationDataService.CompleteOnlineOrder(id) : null;
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            var placed = OrderPlacedBag != null && OrderStatusCodes.GetOrderSuccessStatusCode().Contains(OrderPlacedBag.OrderState);
            OrderNumber = OrderPlacedBag?.OrderId.ToString();
            SalesChannelType = OrderPlacedBag?.SalesChannelType ?? default;
            NotesTitle = placed ? "Order Placed" : OrderPlacedBag == null ? "Order Not Found" : "Payment Not Completed";
            NotesText = placed ? "Thank you, your order has been placed." : "We have not received your payment, so this order has not been placed.";
            if (placed)
                await _bagService.ClearBag();
            OnPropertyChanged(nameof(OrderPlacedBag));
        }
    }
}
