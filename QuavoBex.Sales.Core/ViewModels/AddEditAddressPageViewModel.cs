/*
 * Keeps a customer's non-archived addresses, and one address being edited that is either an
 * existing entry or a new one carrying the stored system country. A postcode lookup fills the
 * street and town through a command. The lookup runs that command at once for a single match, or
 * hands it to the picker popup when there are several. Saving, making an address the default and
 * archiving all post the whole address through one save method, then reload the list. After a
 * save, one of two callbacks held on the postcode lookup service is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The customer's address book: the list, and adding, editing, making default or deleting
    /// one address, with the street and town filled from a postcode lookup.
    /// </summary>
    public class AddEditAddressPageViewModel : BaseViewModel<int>
    {
        private readonly IPostcodeLookupService _postcodeLookupService;
        private readonly IMapper _mapper;

        public AddEditAddressPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IPostcodeLookupService postcodeLookupService, IMapper mapper)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _postcodeLookupService = postcodeLookupService;
            _mapper = mapper;
        }

        /// <summary>
        /// Opens the address with that id, or a new one for 0.
        /// </summary>
        protected override async Task InitCode(int addressID)
        {
            // Reset at the start of each init, so the saved flag and the message describe only
            // this visit.
            IsAddressSavedOrEdited = false;
            PostCodeStateMsg = null;
            // The list is loaded only when it isn't loaded yet; after that each save reloads it.
            // The load always leaves a list, possibly empty, for the search below.
            if (CustomerAddresses == null)
            {
                await GetCustomerAddressesList();
            }
            var systemCountry = await _localStorageService.GetData<SystemsCountries>(DataName.SystemCountry);
            // An id not in the list, such as 0, gives a blank address with the stored country's
            // id, or 0 when no country is stored.
            AddressModel = CustomerAddresses.FirstOrDefault(a => a.AddressID == addressID) ?? new PersonalDetailsLocationItemUIModel
            {
                CountryID = systemCountry?.CountryID ?? 0
            };
            // Set on both found and new addresses from the stored system country, not from the
            // address's own country id.
            AddressModel.SelectedCountry = systemCountry?.Country;
        }

        private IEnumerable<PersonalDetailsLocationItemUIModel> _customerAddresses;
        public IEnumerable<PersonalDetailsLocationItemUIModel> CustomerAddresses
        {
            get => _customerAddresses;
            set
            {
                _customerAddresses = value;
                OnPropertyChanged(nameof(CustomerAddresses));
            }
        }

        private PersonalDetailsLocationItemUIModel _addressModel;
        public PersonalDetailsLocationItemUIModel AddressModel
        {
            get => _addressModel;
            set
            {
                _addressModel = value;
                OnPropertyChanged(nameof(AddressModel));
            }
        }

        private string _postCodeStateMsg;
        public string PostCodeStateMsg
        {
            get => _postCodeStateMsg;
            set
            {
                _postCodeStateMsg = value;
                OnPropertyChanged(nameof(PostCodeStateMsg));
            }
        }

        public bool IsAddressSavedOrEdited { get; private set; }

        public async Task GetCustomerAddressesList()
        {
            IsBusy = true;
            var customerID = await _localStorageService.GetData<int>(DataName.CustomerID);
            // A customer id of 0 or less, as when none is stored, gives an empty list without
            // calling the backend.
            var addresses = customerID > 0 ? await _configurationDataService.GetCustomerAddresses(customerID) : new List<CustomerAddress>();
            // Only addresses whose archived flag is not true are kept, so an archived address
            // drops out on the next reload.
            CustomerAddresses = addresses
                .Where(a => a.IsArchived != true)
                .Select(a => _mapper.Map<PersonalDetailsLocationItemUIModel>(a))
                .ToList();
            IsBusy = false;
        }

        /// <summary>
        /// Fills the street and town from the postcode; with several addresses the customer picks one.
        /// </summary>
        public async Task SetAddress()
        {
            PostCodeStateMsg = null;
            // A blank postcode sets a message and skips the lookup, leaving IsBusy untouched.
            if (string.IsNullOrWhiteSpace(AddressModel.PostCode))
            {
                PostCodeStateMsg = "Please enter a postcode";
                return;
            }
            IsBusy = true;
            try
            {
                // Prefers the thoroughfare over line_1, and the building number over the building
                // name, whenever each is present. The AddressModel notification makes bindings
                // re-read the fields changed in place.
                var fillAddress = new Command<AddressResult>(address =>
                {
                    AddressModel.AddressDetailsOne = string.IsNullOrEmpty(address.thoroughfare) ? address.line_1 : address.thoroughfare;
                    AddressModel.AddressDetailsTwo = string.IsNullOrEmpty(address.building_number) ? address.building_name : address.building_number;
                    AddressModel.TownCity = address.town_or_city;
                    AddressModel.County = address.county;
                    AddressModel.PostCode = address.postcode;
                    OnPropertyChanged(nameof(AddressModel));
                });
                var found = await _postcodeLookupService.LookupPostcode(AddressModel.PostCode, fillAddress);
                // A null result also comes back when several matches opened the popup, so the
                // not-found message is set only when no popup is in use.
                if (found == null && !_navService.IsPopUpInUse)
                {
                    PostCodeStateMsg = "We could not find that postcode";
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the address. forCheckout tells the checkout rather than the address book that an
        /// address was added.
        /// </summary>
        public async Task AddEditAddress(bool forCheckout)
        {
            IsBusy = true;
            try
            {
                // Read before saving: a zero id marks an address that doesn't have an id yet.
                var isNew = AddressModel.AddressID == 0;
                await SaveAddress(AddressModel, false);
                // Set only once the save returns without throwing; a failure leaves it false.
                IsAddressSavedOrEdited = true;
                await GetCustomerAddressesList();
                // Only a new address saved from checkout raises the checkout callback. An edit, or
                // a new address saved outside checkout, raises the online-ordering one.
                if (isNew && forCheckout)
                {
                    _postcodeLookupService.AddedNewAddressForCheckOut?.Invoke();
                }
                else
                {
                    _postcodeLookupService.AddedNewAddressForOnlineOrdering?.Invoke();
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error saving the address", ex);
                // The error text is shown in the postcode message field, which is the only message
                // this page has.
                PostCodeStateMsg = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task MarkAddressAsPrimary()
        {
            // Saved unarchived with the primary flag set, then the list reloads to show the
            // change.
            AddressModel.IsPrimaryLocation = true;
            await SaveAddress(AddressModel, false);
            await GetCustomerAddressesList();
        }

        private Command _cmdArchiveOnlineOrderingAddress;
        public Command CmdArchiveOnlineOrderingAddress => _cmdArchiveOnlineOrderingAddress ?? (_cmdArchiveOnlineOrderingAddress = new Command(async () =>
        {
            // Archiving posts the same address with the archived flag set, and the reload then
            // leaves it out.
            await SaveAddress(AddressModel, true);
            await GetCustomerAddressesList();
        }));

        private async Task SaveAddress(PersonalDetailsLocationItemUIModel address, bool archive)
        {
            // The customer id is read from storage at each save. The address id goes both on the
            // customer link and on the address itself.
            await _configurationDataService.PostCustomerAddress(new CustomerAddress
            {
                CustomerID = await _localStorageService.GetData<int>(DataName.CustomerID),
                AddressID = address.AddressID,
                Name = address.LocationName,
                IsPrimaryLocation = address.IsPrimaryLocation,
                IsBilling = address.IsBilling,
                IsArchived = archive,
                Address = new Address
                {
                    AddressID = address.AddressID,
                    Line1 = address.AddressDetailsOne,
                    Line2 = address.AddressDetailsTwo,
                    Line3 = address.AddressDetailsThree,
                    TownCity = address.TownCity,
                    County = address.County,
                    Postcode = address.PostCode,
                    CountryID = address.CountryID
                }
            });
        }
    }
}
