/*
 * Backs the add/edit voucher form. InitCode loads sales channels and branches, and when VoucherID
 * is above zero it also loads that voucher, marks its linked branches and channels as selected,
 * and turns its stored fields into form flags. SaveVoucher copies those flags back into
 * VouchersMgmt and validates the customer and time window. It then calls update or save depending
 * on VoucherID and records the outcome in isVoucherSavedOrUpdated. GetCustomerByName fills the
 * customer lists that SaveVoucher later matches against, and VoucherID must be set before InitCode
 * runs because both load and save branch on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditVouchersViewModel : BaseViewModel
    {
        /// <summary>
        /// The same service instance the base class receives, cast in the constructor to reach the
        /// web-specific calls.
        /// </summary>
        IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;

        /// <summary>
        /// Chooses the value type written on save: true stores FixedAmount, false stores
        /// Percentage.
        /// </summary>
        public bool IsFixedAmount { get; set; } = true;
        /// <summary>
        /// Set to false when an existing voucher is loaded in InitCode.
        /// </summary>
        public bool ShowStorePromotionCheckBox { get; set; } = true;

        public AddEditVouchersViewModel(INavService navService,
                                    IDialogService dialogService,
                                    ILoggingApiService loggingApiService,
                                    IConfigurationDataService configurationDataService,
                                    ILocalStorageService localStorageService,
                                    Globals globals)
         : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // Throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
        }
        protected override async Task InitCode()
        {
            try
            {
                IsBusy = true;

                // Every object and list is replaced before the awaits, so bindings see empty lists
                // while loading. A null result from the channel or branch calls also falls back to
                // an empty list.
                VouchersMgmt = new();
                AddEditVoucherDto = new();
                AddEditVoucherDto.BranchesIds = new List<int>();
                AddEditVoucherDto.SalesChannels = new List<int>();
                Branches = new List<Branch>();
                CustomersList = new();
                CustomerSearchList = new List<Customer>();
                SalesChannels = new List<SalesChannel>();
                var salesChannels = await _webConfigurationDataService.GetSalesChannelBySystemID();
                SalesChannels = salesChannels ?? new List<SalesChannel>();

                var branches = await _webConfigurationDataService.GetBranchNamesBySystemId();
                // Branches are sorted by name, and x?.Name lets a null entry in the returned list
                // take part in the ordering.
                Branches = branches?
                    .OrderBy(x => x?.Name)
                    .ToList() ?? new List<Branch>();
                if (VoucherID > 0)
                {
                    AddEditVoucherDto = await _webConfigurationDataService.GetVoucherMgmntByID(VoucherID);
                    VouchersMgmt = AddEditVoucherDto.VouchersMgmt;
                    ShowStorePromotionCheckBox = false;
                    // Happy hours counts as on only when both a start and an end time are stored.
                    HappyHours = VouchersMgmt.ValidFromTime is not null && VouchersMgmt.ValidToTime is not null;
                    // The stored times of day are shown on today's date in the time pickers.
                    FromTime = DateTime.Today + VouchersMgmt.ValidFromTime;
                    ToTime = DateTime.Today + VouchersMgmt.ValidToTime;
                    // A voucher with no customer is treated as a store promotion. The setter does
                    // not reset the form here as long as the loaded VouchersMgmt has a VoucherID
                    // of at least 1.
                    StorePromotion = VouchersMgmt.CustomerID is null;
                    // The all-branches box is ticked when the voucher has zero branch links.
                    IsSelectedAllChecked = VouchersMgmt.VouchersMgmtBranchLinkings.Any() is false;

                    // Selection flags are set on the freshly loaded branch and channel objects by
                    // matching their ids against the lists in the loaded DTO.
                    foreach (var branch in Branches
                        .Where(branch =>
                                    AddEditVoucherDto.BranchesIds.Contains(branch.BranchID)))
                    {
                        branch.IsSelected = true;
                    }
                    foreach (var channel in SalesChannels
                        .Where(channel =>
                                    AddEditVoucherDto.SalesChannels.Contains(channel.SalesChannelID)))
                    {
                        channel.IsSelected = true;
                    }
                }
                else
                {
                    // A new voucher starts valid from and to the current moment.
                    VouchersMgmt.ValidFrom = DateTime.Now;
                    VouchersMgmt.ValidTo = DateTime.Now;
                }
                
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
            }
        }
        public async Task SaveVoucher()
        {
            try
            {
                IsBusy = true;
                // nameof stores the enum member name as text, for example "FixedAmount", not its
                // numeric value.
                if(IsFixedAmount is true)
                    VouchersMgmt.VoucherType = nameof(VoucherValueType.FixedAmount);
                else
                    VouchersMgmt.VoucherType = nameof(VoucherValueType.Percentage);
                // The system id comes from Globals, which AuthViewModel fills at login or after a
                // reload.
                VouchersMgmt.SystemID = _globals.SystemID;
                // An edit keeps the voucher's issue reason, creation date and code.
                VouchersMgmt.IssueReason = VoucherID > 0 ? VouchersMgmt.IssueReason : "";
                VouchersMgmt.CreatedDate = VoucherID > 0 ? VouchersMgmt.CreatedDate : DateTime.Now;
                VouchersMgmt.ModifiedDate = DateTime.Now;
                // Every save, new or edit, marks the voucher as active and not deleted.
                VouchersMgmt.IsDeleted = false;
                VouchersMgmt.VoucherActive = true;
                // A new voucher gets a newly generated code; an edit keeps the code already issued.
                VouchersMgmt.Vouchercode = VoucherID > 0 ? VouchersMgmt.Vouchercode : Guid.NewGuid().ToString();
                if(string.IsNullOrWhiteSpace( VouchersMgmt.VoucherDisplayText))
                {
                    VouchersMgmt.VoucherDisplayText = VouchersMgmt.Vouchercode;
                }
                // The customer is matched by exact, case-sensitive email against the last search
                // results. An email typed without picking from the list finds no match, and then a
                // voucher being edited keeps the customer it already has.
                var customer = CustomersList.FirstOrDefault(x => x.EmailAddress == AddEditVoucherDto.EmailAddress);
                // There are three cases. A store promotion needs no customer, and a matched
                // customer turns the voucher into an individual one. With no match, an edit whose
                // voucher already has a CustomerID above zero keeps that customer and proceeds;
                // otherwise saving stops with an alert.
                if (StorePromotion is true)
                    VouchersMgmt.Type = nameof(VoucherTypeEnum.Percentage);
                else if (StorePromotion is false && customer is not null)
                {
                    VouchersMgmt.CustomerID = customer.CustomerID;
                    VouchersMgmt.Type = nameof(VoucherTypeEnum.Individual);
                }
                else if(StorePromotion is false && customer is null && !(VouchersMgmt.CustomerID > 0))
                {
                    // The alert fields are plain properties without change notification, so the
                    // view has to re-render to show them.
                    AlertContent = "please select customer from the list";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                    IsBusy = false;
                    return;
                }
                // FromTime and ToTime are compared as full date-times, but only their time of day
                // is stored. For example, with both on the same day, 09:00 to 17:00 passes while
                // 17:00 to 09:00 is rejected.
                if (HappyHours is true)
                {
                    if (FromTime is null || ToTime is null)
                    {
                        AlertContent = "Please choose Start Time and End Time";
                        AlertClass = "alert-danger";
                        ShowAlert = true;
                        IsBusy = false;
                        return;
                    }
                    else
                    if (FromTime >= ToTime)
                    {
                        AlertContent = "Start time cannot be greater than or equal to End time";
                        AlertClass = "alert-danger";
                        ShowAlert = true;
                        IsBusy = false;
                        return;
                    }
                    VouchersMgmt.ValidFromTime = FromTime?.TimeOfDay;
                    VouchersMgmt.ValidToTime = ToTime?.TimeOfDay;
                }
                else
                {
                    // Happy hours turned off clears any stored time window.
                    VouchersMgmt.ValidFromTime = null;
                    VouchersMgmt.ValidToTime = null;
                }
                

                VouchersMgmt.OnFirstOrder = FirstOrder;

                // The DTO's BranchesIds and SalesChannels lists are sent as they stand; this
                // method does not rebuild them from the IsSelected flags.
                AddEditVoucherDto.VouchersMgmt = VouchersMgmt;

                // The flag is reset only once validation has passed, so the early returns above
                // leave it at its previous value. A VoucherID above zero selects an update;
                // otherwise a new voucher is saved.
                isVoucherSavedOrUpdated = false;
                if (VoucherID > 0)
                    isVoucherSavedOrUpdated = await _webConfigurationDataService
                        .UpdateVoucherScheme(AddEditVoucherDto);
                else
                    isVoucherSavedOrUpdated = await _webConfigurationDataService.SaveVoucher(AddEditVoucherDto);
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only when the service reports a deletion. A VoucherID of zero or less, a
        /// false result or an exception all return false, and the first two also raise an alert.
        /// </summary>
        public async Task<bool> DeleteVoucher()
        {
            try
            {
                IsBusy = true;
                if (VoucherID <= 0)
                {
                    AlertContent = "There is Rentention to delete";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                    IsBusy = false;
                    return false;
                }
                if (await _webConfigurationDataService.DeleteVoucherById(VoucherID))
                {
                    IsBusy = false;
                    return true;
                }
                else
                {
                    AlertContent = "couldn't delete the Retention Scheme";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                    IsBusy = false;
                    return false;
                }
               
            }
            catch (Exception)
            {
                IsBusy = false;
                return false;
            }
        }
        /// <summary>
        /// Queries shorter than three characters clear both lists. Otherwise the cached
        /// CustomersList is filtered by a case-insensitive match within the email, and the server
        /// is asked again only when that filter finds nothing. For example, after "ann" loads
        /// results, "anna" is filtered locally and reaches the server only if no cached email
        /// contains it. CustomersList is the list SaveVoucher matches the chosen email against.
        /// </summary>
        public async Task GetCustomerByName(string searchText)
        {
            if (string.IsNullOrEmpty(searchText) || searchText.Length < 3)
            {
                CustomersList = new List<Customer>();
                CustomerSearchList = new List<Customer>();
                return;
            }

            if(CustomersList.Any())
            {
                CustomerSearchList = CustomersList.Where(c => c.EmailAddress.Contains(searchText, StringComparison.OrdinalIgnoreCase)).ToList();
                if (!CustomerSearchList.Any())
                {
                    CustomersList = await _webConfigurationDataService.GetCustomersByNameOrEmail(searchText);
                    CustomerSearchList = CustomersList;
                }

            }
            else
            {
                CustomersList = await _webConfigurationDataService.GetCustomersByNameOrEmail(searchText);
                CustomerSearchList = CustomersList;
            }
            
        }
        /// <summary>
        /// Only the four list properties Branches, SalesChannels, CustomersList and
        /// CustomerSearchList raise OnPropertyChanged when set.
        /// </summary>
        public List<Branch> Branches
        {
            get { return _branches; }
            private set
            {
                _branches = value;
                OnPropertyChanged(nameof(Branches));
            }
        }
        public List<SalesChannel> SalesChannels
        {
            get { return _salesChannels; }
            private set
            {
                _salesChannels = value;
                OnPropertyChanged(nameof(SalesChannels));
            }
        }

        public VouchersMgmt VouchersMgmt { get; set; }
        public List<Customer> CustomersList
        {
            get { return customersList; }
            set
            {
                customersList = value;
                OnPropertyChanged(nameof(CustomersList));
            }
        }

        public List<Customer> CustomerSearchList
        {
            get { return _customerSearchList; }
            set
            {
                _customerSearchList = value;
                OnPropertyChanged(nameof(CustomerSearchList));
            }
        }

        public Customer Customer { get; set; }
        public AddEditVoucherDto AddEditVoucherDto { get; set; }
        private List<Branch> _branches;
        private List<SalesChannel> _salesChannels;
        private List<Customer> customersList;
        private List<Customer> _customerSearchList;
        public bool IsRetentionNameExists { get; set; }
        public int VoucherID { get; set; }
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public bool isVoucherSavedOrUpdated { get; set; }
        /// <summary>
        /// While the voucher is unsaved (VoucherID below 1), every assignment to this flag discards
        /// the form: VouchersMgmt and AddEditVoucherDto are replaced with new objects and the
        /// validity dates reset to now. Assigning it before VouchersMgmt exists throws
        /// NullReferenceException.
        /// </summary>
        public bool StorePromotion 
        {
            get => _storePromotion;
            set
            {
                _storePromotion = value;
                if (VouchersMgmt.VoucherID < 1)
                {
                    VouchersMgmt = new();
                    VouchersMgmt.ValidFrom = DateTime.Now;
                    VouchersMgmt.ValidTo = DateTime.Now;
                    AddEditVoucherDto = new ();
                }
                
            }
        }
        public DateTime? FromTime { get; set; }
        public DateTime? ToTime { get; set; }
        public bool HappyHours { get; set; }
        public bool FirstOrder { get; set; }

        public bool IsSelectedAllChecked { get; set; }
        /// <summary>
        /// Keyed on the loaded voucher's own VoucherID rather than the view model's VoucherID. It
        /// is null-safe and false before InitCode runs.
        /// </summary>
        public bool IsDeleteMode => VouchersMgmt?.VoucherID > 0;
        private bool _storePromotion;
    }
}
