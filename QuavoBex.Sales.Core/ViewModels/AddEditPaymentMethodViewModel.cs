/*
 * Backs a screen for adding a customer's payment card or editing an existing one, together with
 * its billing address. InitCode loads the customer, the system country, the saved addresses and
 * the country list. Given a payment method ID, it also fills the form from that record and
 * switches to edit mode. The billing address is either a saved one or a new one, typed in or
 * filled by postcode lookup, and is held across SelectedAddress, AddressModel and SelectedCountry.
 * ExecuteAddCard validates the form, gets a new card record from the gateway client, saves any new
 * address first, then saves the payment method and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The navigation parameter is the ID of the payment method to edit; null opens the form for a
    /// new card.
    /// </summary>
    public class AddEditPaymentMethodViewModel : BaseViewModel<int?>
    { 
        /// <summary>
        /// Supplies the SystemID stamped on new payment methods and on new addresses.
        /// </summary>
        private Globals _globals;
        private IPostcodeLookupService _postcodeLookupService;

        public AddEditPaymentMethodViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, IPostcodeLookupService postcodeLookupService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _postcodeLookupService = postcodeLookupService;
            _globals = globals;
        }

        bool _isEditMode;
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            private set
            {
                _isEditMode = value;
                OnPropertyChanged(nameof(IsEditMode));
            }
        }

        /// <summary>
        /// The record being edited, loaded in InitCode. It stays null in add mode, and
        /// ExecuteAddCard relies on that to choose between creating a card through the gateway and
        /// updating this record. ExecuteDeleteCard reads its ID, so deleting needs edit mode.
        /// </summary>
        CustomerPaymentMethod _customerPaymentMethod;

        /// <summary>
        /// Read from local storage in InitCode. It supplies the gateway type that picks the payment
        /// client, the publishable key sent when a card is created, and the CountryID stamped on
        /// new payment methods.
        /// </summary>
        SystemsCountries systemsCountry;
        int customreID;
        /// <summary>
        /// Built at the end of InitCode from the gateway type and used only when a new card is
        /// created, so adding a card depends on InitCode having finished.
        /// </summary>
        IPaymentService paymentService;

        /// <summary>
        /// The local storage reads come first because the customer ID is needed to fetch the
        /// addresses. Countries must be loaded before ExecuteSelectSavedAddress runs, because that
        /// method looks the country up in this list.
        /// </summary>
        protected override async Task InitCode(int? customerPaymentMethodID)
        {
            IsBusy = true;

            IsEditMode = customerPaymentMethodID != null;
            customreID = await _localStorageService.GetData<int>(DataName.CustomerID);
            systemsCountry = await _localStorageService.GetData<SystemsCountries>(DataName.SystemCountry);

            List<CustomerAddress> addresses = await _configurationDataService.GetCustomerAddresses(customreID);
            // A placeholder with AddressID -1 is put first. Throughout the class, -1 means "enter
            // a new address": it enables the address inputs, makes ValidateAddress check them, and
            // makes ExecuteAddCard post a new address before saving the card.
            List<CustomerAddress> savedAddresses = new List<CustomerAddress>() { new CustomerAddress() { Name = "New Address", AddressID = -1 } };
            savedAddresses.AddRange(addresses);

            SavedAddresses = savedAddresses;

            Countries = await _configurationDataService.SystenCountries();

            // Without an ID, the first entry is selected, which is always the placeholder, so a
            // new card starts with a blank new address.
            if (customerPaymentMethodID != null)
            {
                _customerPaymentMethod = await _configurationDataService.GetCustomerPaymentMethod(customerPaymentMethodID.Value);
                // Only the last four digits are known for a stored card, so the number is shown
                // masked. ValidateCard skips the card checks in edit mode and ExecuteAddCard does
                // not create a card then, so this text is neither validated nor sent.
                CardNumber = "**** **** **** " + _customerPaymentMethod.CardLast4;
                ExpiryMonth = (int)_customerPaymentMethod.CardExpMonth;
                // The stored year has four digits while the form uses two, which ValidateCard
                // turns back by adding 2000; subtracting 2000 leaves the last two digits for any
                // year from 2000 to 2099.
                ExpiryYear = (int)_customerPaymentMethod.CardExpYear - 2000;
                IsPrimary = _customerPaymentMethod.IsPrimary;
                NameOnCard = _customerPaymentMethod.NameOnCard;
                // This finds the card's billing address among the saved addresses. If no address
                // matches, the "New Address" entry is selected, so a billing address is entered.
                SelectedAddress = SavedAddresses.FirstOrDefault(x => x.AddressID == _customerPaymentMethod.AddressID) ?? SavedAddresses.First();
                // Fills AddressModel and SelectedCountry from the chosen entry; for a saved
                // address, it also runs forced validation so the field states show at once.
                ExecuteSelectSavedAddress();
            }
            else
                SelectedAddress = SavedAddresses.FirstOrDefault();

            // The client is chosen by the gateway type ID of the stored system country.
            paymentService = new PaymentClient(systemsCountry.PaymentGatewayAccount.PaymentGatewayTypeId).PaymentService;

            IsBusy = false;
        }

        List<CustomerAddress> _savedAddresses;
        public List<CustomerAddress> SavedAddresses
        {
            get { return _savedAddresses; }
            set
            {
                _savedAddresses = value;
                OnPropertyChanged(nameof(SavedAddresses));
            }
        }

        CustomerAddress _selectedAddress;
        public CustomerAddress SelectedAddress
        {
            get
            { return _selectedAddress; }
            set
            {
                _selectedAddress = value;
                // The address inputs are editable only for the placeholder, so a saved address
                // can't be changed from this screen. The value must not be null, since its
                // AddressID is read here.
                AreAddressFieldsEnabled = value.AddressID == -1;
                
                OnPropertyChanged(nameof(SelectedAddress));
            }
        }

        /// <summary>
        /// Starts true so the inputs are open before InitCode selects an address.
        /// </summary>
        bool _areAddressFieldsEnabled = true;
        public bool AreAddressFieldsEnabled
        {
            get { return _areAddressFieldsEnabled; }
            set
            {
                _areAddressFieldsEnabled = value;
                OnPropertyChanged(nameof(AreAddressFieldsEnabled));
            }
        }

        InputStates _CardNumberState;
        public InputStates CardNumberState
        {
            get { return _CardNumberState; }
            set
            {
                _CardNumberState = value;
                OnPropertyChanged(nameof(CardNumberState));
            }
        }

        string _cardNumberStateMsg;
        public string CardNumberStateMsg
        {
            get { return _cardNumberStateMsg; }
            set
            {
                _cardNumberStateMsg = value;
                OnPropertyChanged(nameof(CardNumberStateMsg));
            }
        }

        string _cardNumber;
        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }

        InputStates _cardCvcState;
        public InputStates CardCvcState
        {
            get { return _cardCvcState; }
            set
            {
                _cardCvcState = value;
                OnPropertyChanged(nameof(CardCvcState));
            }
        }

        string _cardCvcStateMsg;
        public string CardCvcStateMsg
        {
            get { return _cardCvcStateMsg; }
            set
            {
                _cardCvcStateMsg = value;
                OnPropertyChanged(nameof(CardCvcStateMsg));
            }
        }

        string _cardCvc;
        public string CardCvc
        {
            get { return _cardCvc; }
            set
            {
                _cardCvc = value;
                OnPropertyChanged(nameof(CardCvc));
            }
        }

        InputStates _expiryState;
        public InputStates ExpiryState
        {
            get { return _expiryState; }
            set
            {
                _expiryState = value;
                OnPropertyChanged(nameof(ExpiryState));
            }
        }

        string _expiryStateMsg;
        public string ExpiryStateMsg
        {
            get { return _expiryStateMsg; }
            set
            {
                _expiryStateMsg = value;
                OnPropertyChanged(nameof(ExpiryStateMsg));
            }
        }

        int? _expiryMonth;
        public int? ExpiryMonth
        {
            get { return _expiryMonth; }
            set
            {
                _expiryMonth = value;
                OnPropertyChanged(nameof(ExpiryMonth));
            }
        }

        int? _expiryYear;
        public int? ExpiryYear
        {
            get { return _expiryYear; }
            set
            {
                _expiryYear = value;
                OnPropertyChanged(nameof(ExpiryYear));
            }
        }

        bool _isPrimary;
        public bool IsPrimary
        {
            get { return _isPrimary; }
            set
            {
                _isPrimary = value;
                OnPropertyChanged(nameof(IsPrimary));
            }
        }

        string _nameOnCard;
        public string NameOnCard
        {
            get { return _nameOnCard; }
            set
            {
                _nameOnCard = value;
                OnPropertyChanged(nameof(NameOnCard));
            }
        }

        /// <summary>
        /// Read fresh from local time on each access; ValidateCard compares the two-digit expiry
        /// with its Year and Month.
        /// </summary>
        public DateTime MinExpiryDate
        {
            get { return DateTime.Now; }
        }

        public PersonalDetailsLocationItemUIModel _AddressModel;
        /// <summary>
        /// Created on first read if nothing was set, so bindings and validators never see null. The
        /// address commands replace the whole instance rather than editing its fields, which raises
        /// one change notice for the model.
        /// </summary>
        public PersonalDetailsLocationItemUIModel AddressModel
        {
            get => _AddressModel ?? (_AddressModel = new PersonalDetailsLocationItemUIModel());
            private set
            {
                _AddressModel = value;
                OnPropertyChanged(nameof(AddressModel));
            }
        }

        private List<Country> _countries;
        public List<Country> Countries
        {
            get => _countries;
            private set
            {
                _countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        InputStates _countryState;
        public InputStates CountryState
        {
            get { return _countryState; }
            set
            {
                _countryState = value;
                OnPropertyChanged(nameof(CountryState));
            }
        }

        string _CountryStateMsg;
        public string CountryStateMsg
        {
            get { return _CountryStateMsg; }
            set
            {
                _CountryStateMsg = value;
                OnPropertyChanged(nameof(CountryStateMsg));
            }
        }

        InputStates _countyState;
        public InputStates CountyState
        {
            get
            {
                return _countyState;
            }
            set
            {
                _countyState = value;
                OnPropertyChanged(nameof(CountyState));
            }
        }

        string _countyStateMsg;
        public string CountyStateMsg
        {
            get
            {
                return _countyStateMsg;
            }
            set
            {
                _countyStateMsg = value;
                OnPropertyChanged(nameof(CountyStateMsg));
            }
        }

        InputStates _townCityState;
        public InputStates TownCityState
        {
            get { return _townCityState; }
            set
            {
                _townCityState = value;
                OnPropertyChanged(nameof(TownCityState));
            }
        }

        string _TownCityStateMsg;
        public string TowncityStateMsg
        {
            get
            {
                return _TownCityStateMsg;
            }
            set
            {
                _TownCityStateMsg = value;
                OnPropertyChanged(nameof(TowncityStateMsg));
            }
        }

        InputStates _AddressReferenceState;
        public InputStates AddressReferenceState
        {
            get
            {
                return _AddressReferenceState;
            }
            set
            {
                _AddressReferenceState = value;
                OnPropertyChanged(nameof(AddressReferenceState));
            }
        }

        string _AddressReferenceStateMsg;
        public string AddressReferenceStateMsg
        {
            get
            {
                return _AddressReferenceStateMsg;
            }
            set
            {
                _AddressReferenceStateMsg = value;
                OnPropertyChanged(nameof(AddressReferenceStateMsg));
            }
        }

        InputStates _PostCodeState;
        public InputStates PostCodeState
        {
            get { return _PostCodeState; }
            set
            {
                _PostCodeState = value;
                OnPropertyChanged(nameof(PostCodeState));
            }
        }

        string _PostCodeStateMsg;
        public string PostCodeStateMsg
        {
            get { return _PostCodeStateMsg; }
            set
            {
                _PostCodeStateMsg = value;
                OnPropertyChanged(nameof(PostCodeStateMsg));
            }
        }

        InputStates _AddressLineOneState;
        public InputStates AddressLineOneState
        {
            get { return _AddressLineOneState; }
            set
            {
                _AddressLineOneState = value;
                OnPropertyChanged(nameof(AddressLineOneState));
            }
        }

        string _AddressLineOneMsg;
        public string AddressLineOneStateMsg
        {
            get { return _AddressLineOneMsg; }
            set
            {
                _AddressLineOneMsg = value;
                OnPropertyChanged(nameof(AddressLineOneStateMsg));
            }
        }

        /// <summary>
        /// This is the country used for validation and for the saved address. It is kept apart from
        /// AddressModel, and only the saved-address path also copies it into the model.
        /// </summary>
        Country _selectedCountry;
        public Country SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                _selectedCountry = value;
                OnPropertyChanged(nameof(SelectedCountry));
            }
        }

        #region Commands

        Command _setAddressCommand;
        /// <summary>
        /// Runs the postcode lookup for the postcode typed into AddressModel.
        /// </summary>
        public Command SetAddressCommand
        {
            get { return _setAddressCommand ?? (_setAddressCommand = new Command(async () => await ExecuteSetAddress())); }
        }

        Command<AddressResult> _cmdSelectAddress;
        /// <summary>
        /// Applies a single lookup result to the form through ExecuteSelectAddress.
        /// ExecuteSetAddress passes this command to the lookup service along with the postcode.
        /// </summary>
        public Command<AddressResult> CmdSelectAddress
        {
            get { return _cmdSelectAddress ?? (_cmdSelectAddress = new Command<AddressResult>(async (address) => await ExecuteSelectAddress(address))); }
        }

        Command _cmdSelectSavedAddress;
        public Command CmdSelectSavedAddress
        {
            get { return _cmdSelectSavedAddress ?? (_cmdSelectSavedAddress = new Command(() => ExecuteSelectSavedAddress())); }
        }

        /// <summary>
        /// Syncs the address inputs with SelectedAddress. For the placeholder, it clears the model
        /// and picks the country whose ID is stored under CountryID in local storage. For a saved
        /// address, it copies the stored lines, name and postcode and matches the country by ID. If
        /// no country matches, either branch leaves SelectedCountry null, which ValidateAddress
        /// then reports.
        /// </summary>
        private async Task ExecuteSelectSavedAddress()
        {
            if (SelectedAddress.AddressID == -1)
            {
                AddressModel = new PersonalDetailsLocationItemUIModel() { };
                byte countryID = await _localStorageService.GetData<byte>(DataName.CountryID);
                SelectedCountry = Countries.FirstOrDefault(c => c.CountryID == countryID);
            }
            else
            {
                SelectedCountry = Countries.FirstOrDefault(x => x.CountryID == SelectedAddress.Address.CountryID);

                AddressModel = new PersonalDetailsLocationItemUIModel()
                {
                    AddressDetailsOne = SelectedAddress.Address.Line1,
                    AddressDetailsTwo = SelectedAddress.Address.Line2,
                    AddressDetailsThree = SelectedAddress.Address.Line3,
                    County = SelectedAddress.Address.County,
                    LocationName = SelectedAddress.Name,
                    PostCode = SelectedAddress.Address.Postcode,
                    SelectedCountry = SelectedCountry,
                    TownCity = SelectedAddress.Address.TownCity,
                };
                // force makes ValidateAddress check a saved address too, so fields missing from
                // stored data are flagged right away; the result is not used here.
                ValidateAddress(true);
            }
        }

        /// <summary>
        /// Fills the address from the typed postcode. An empty postcode does nothing. When a result
        /// comes back, the model is rebuilt from it, keeping the typed reference name and postcode.
        /// The view model's SelectedCountry is left as it was, unlike in ExecuteSelectAddress.
        /// </summary>
        private async Task ExecuteSetAddress()
        {
            if (!string.IsNullOrEmpty(AddressModel.PostCode))
            {
                try
                {
                    // CmdSelectAddress goes with the request; its action, ExecuteSelectAddress,
                    // applies a result the same way and also matches the country. A null result
                    // leaves the form unchanged.
                    var resultAddress = await _postcodeLookupService.LookupPostcode(AddressModel.PostCode, CmdSelectAddress);
                    // The district becomes line three only when it differs from the town, so a
                    // district equal to the town gives an empty line three and the town is not
                    // repeated.
                    var postcode = AddressModel.PostCode;
                    if (resultAddress != null)
                    {
                        // A new model replaces the old one: the typed address reference is carried
                        // over, SelectedCountry in the model is not.
                        AddressModel = new PersonalDetailsLocationItemUIModel()
                        {
                            LocationName = AddressModel.LocationName,
                            PostCode = postcode,
                            AddressDetailsOne = resultAddress.line_1,
                            AddressDetailsTwo = resultAddress.line_2,
                            AddressDetailsThree = resultAddress.district != resultAddress.town_or_city ? resultAddress.district : "",
                            TownCity = resultAddress.town_or_city,
                            County = resultAddress.county
                        };
                    }
                }
                catch (OfflineException)
                {
                    // A lost connection opens the offline page instead of showing a message.
                    await _navService.ShowOfflinePage();
                }
                catch (Exception ex)
                {
                    // Other lookup errors are logged without telling the user, and the form keeps
                    // its earlier values.
                    _loggingApiService.TrackError($"Error Lookup Postcode", ex);
                }
            }
        }
        /// <summary>
        /// Applies one chosen lookup result. Lines, town and county come from the result, with the
        /// district handled as in ExecuteSetAddress. The reference name and postcode are kept from
        /// the current model.
        /// </summary>
        private async Task ExecuteSelectAddress(AddressResult address)
        {
            string postcode = AddressModel.PostCode;
            AddressModel = new PersonalDetailsLocationItemUIModel()
            {
                LocationName = AddressModel.LocationName,
                PostCode = postcode,
                AddressDetailsOne = address.line_1,
                AddressDetailsTwo = address.line_2,
                AddressDetailsThree = address.district != address.town_or_city ? address.district : "",
                TownCity = address.town_or_city,
                County = address.county
            };
            // The country is matched by name, ignoring case and surrounding spaces. If no name
            // matches, SelectedCountry becomes null and ValidateAddress asks for a country. A
            // country with a null name never matches.
            SelectedCountry = Countries.FirstOrDefault(x => x.Name?.ToLower().Trim() == address?.country.ToLower().Trim());
        }

        Command _addCardCommand;
        public Command AddCardCommand
        {
            get { return _addCardCommand ?? (_addCardCommand = new Command(async () => await ExecuteAddCard())); }
        }

        Command _deleteCardCommand;
        public Command DeleteCardCommand
        {
            get { return _deleteCardCommand ?? (_deleteCardCommand = new Command(async () => await ExecuteDeleteCard())); }
        }

        Command _cancelCommand;
        public Command CancelCardCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new Command(async () => await ExecuteCancel())); }
        }

        /// <summary>
        /// Saves the form. In add mode, the gateway client first creates the card from the raw
        /// number, expiry and CVC and returns the record to store; in edit mode, only NameOnCard
        /// and IsPrimary change on the loaded record. A FailureMessage in the reply keeps the user
        /// on the form, while success goes back with true.
        /// </summary>
        private async Task ExecuteAddCard()
        {
            // The && short-circuits: while the card checks fail, the address is not validated, so
            // address errors appear only once the card fields pass. On invalid input nothing else
            // runs and IsBusy is not touched.
            if (ValidateCard() && ValidateAddress())
            {
                IsBusy = true;

                try
                {
                    CustomerPaymentMethod customerPaymentMethodDto;

                    if (_customerPaymentMethod == null)
                    {
                        // ExpiryMonth.Value and ExpiryYear.Value can be read here because
                        // ValidateCard rejects missing expiry values in add mode; the year goes to
                        // the gateway in its two-digit form.
                        customerPaymentMethodDto = await paymentService.CreatePaymentMethod(systemsCountry.PaymentGatewayAccount.PublishableKey, CardNumber, ExpiryMonth.Value, ExpiryYear.Value, CardCvc);
                        customerPaymentMethodDto.SystemID = _globals.SystemID;
                        customerPaymentMethodDto.CountryID = systemsCountry.CountryID;
                        customerPaymentMethodDto.CustomerID = customreID;
                        customerPaymentMethodDto.NameOnCard = NameOnCard;
                        customerPaymentMethodDto.IsPrimary = IsPrimary;
                    }
                    else
                    {
                        // The loaded record is edited in place, so its card data and ID go back
                        // unchanged.
                        customerPaymentMethodDto = _customerPaymentMethod;
                        customerPaymentMethodDto.NameOnCard = NameOnCard;
                        customerPaymentMethodDto.IsPrimary = IsPrimary;
                    }

                    // The address is saved before the payment method because the payment method
                    // must carry the new AddressID.
                    if (SelectedAddress.AddressID == -1)
                    {
                        try
                        {
                            var addedAddress = await _configurationDataService.PostCustomerAddress(new CustomerAddress
                            {
                                CustomerID = customreID,
                                Address = new Models.Address
                                {
                                    CountryID = SelectedCountry.CountryID,
                                    County = AddressModel.County,
                                    Line1 = AddressModel.AddressDetailsOne,
                                    Line2 = AddressModel.AddressDetailsTwo,
                                    Line3 = AddressModel.AddressDetailsThree,
                                    Postcode = AddressModel.PostCode,
                                    TownCity = AddressModel.TownCity,
                                    SystemID = _globals.SystemID,
                                },
                                Name = AddressModel.LocationName,
                                SystemID = _globals.SystemID,
                            });

                            customerPaymentMethodDto.AddressID = addedAddress.AddressID;
                        }
                        catch (OfflineException)
                        {
                            // Rethrown as it is so that the outer catch can still recognise it and
                            // open the offline page.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // The outer catch shows this wrapper's message in the dialog and logs
                            // it with the first error as the inner exception; the payment method
                            // is not saved.
                            throw new Exception($"Failed to create an address!", ex);
                        }
                    }
                    else
                        customerPaymentMethodDto.AddressID = SelectedAddress.AddressID;

                    // The save reports business failures through FailureMessage rather than by
                    // throwing.
                    var returnedCustomerPaymentMethod = await _configurationDataService.AddEditCustomerPaymentMethod(customerPaymentMethodDto);

                    if (!string.IsNullOrEmpty(returnedCustomerPaymentMethod.FailureMessage))
                        await _dialogService.ShowMessage(returnedCustomerPaymentMethod.FailureMessage, "Failed to add Payment Method!");
                    else
                        await _navService.GoBack(true);
                }
                catch (OfflineException)
                {
                    await _navService.ShowOfflinePage();
                }
                catch (Exception ex)
                {
                    // Any other error, including a wrapped address failure, is shown and logged,
                    // and the user stays on the form to try again.
                    await _dialogService.ShowMessage(ex.Message, "Error Adding Card");
                    _loggingApiService.TrackError($"Error Adding/Editing Payment Method", ex);
                }
                // Reached on every outcome, since both catch blocks handle their errors without
                // rethrowing.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Deletes the loaded card and goes back with true. This needs edit mode, because
        /// _customerPaymentMethod is null otherwise. Errors other than being offline are shown but
        /// not logged.
        /// </summary>
        private async Task ExecuteDeleteCard()
        {
            IsBusy = true;
            try
            {
                await _configurationDataService.DeleteCustomerPaymentMethod(_customerPaymentMethod.CustomerPaymentMethodID);
                await _navService.GoBack(true);
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                await _dialogService.ShowMessage(ex.Message, "Error");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Leaves without saving and passes false, where the save and delete paths pass true.
        /// </summary>
        private async Task ExecuteCancel()
        {
            await _navService.GoBack(false);
        }

        private bool ValidateAddress(bool force = false)
        {
            bool isValid = true;

            // A null SelectedAddress is treated like a new address, so the inputs are checked.
            if (force || SelectedAddress == null || SelectedAddress.AddressID == -1)
            {

                if (string.IsNullOrEmpty(AddressModel.AddressDetailsOne))
                {
                    isValid = false;
                    AddressLineOneState = InputStates.Danger;
                    AddressLineOneStateMsg = "Line 1 is required!";
                }
                else
                {
                    AddressLineOneState = InputStates.Default;
                    AddressLineOneStateMsg = null;
                }

                if (string.IsNullOrEmpty(AddressModel.LocationName))
                {
                    isValid = false;
                    AddressReferenceState = InputStates.Danger;
                    AddressReferenceStateMsg = "Address reference is required!";
                }
                else
                {
                    AddressReferenceState = InputStates.Default;
                    AddressReferenceStateMsg = null;
                }

                if (string.IsNullOrEmpty(AddressModel.PostCode))
                {
                    isValid = false;
                    PostCodeState = InputStates.Danger;
                    PostCodeStateMsg = "Postcode is required!";
                }
                else
                {
                    PostCodeState = InputStates.Default;
                    PostCodeStateMsg = null;
                }

                if (string.IsNullOrEmpty(AddressModel.TownCity))
                {
                    isValid = false;
                    TownCityState = InputStates.Danger;
                    TowncityStateMsg = "Town or city is required!";
                }
                else
                {
                    TownCityState = InputStates.Default;
                    TowncityStateMsg = null;
                }

                // The country comes from SelectedCountry on the view model, not from AddressModel.
                if (SelectedCountry == null)
                {
                    isValid = false;
                    CountryState = InputStates.Danger;
                    CountryStateMsg = "Country is required!";
                }
                else
                {
                    CountryState = InputStates.Default;
                    CountryStateMsg = null;
                }
            }
            else
            {
                return true;
            }
            return isValid;
        }

        /// <summary>
        /// Checks the raw card inputs, marking every failing field in one pass. In edit mode the
        /// card details are not re-entered, so it returns true and changes no state.
        /// </summary>
        private bool ValidateCard()
        {
            if (IsEditMode)
                return true;

            bool isValid = true;

            if (string.IsNullOrEmpty(CardNumber))
            {
                isValid = false;
                CardNumberState = InputStates.Danger;
                CardNumberStateMsg = $"Card number is required!";
            }
            else
            {
                // Visa is 13 or 16 digits starting with 4. Mastercard is 16 digits starting with
                // 51 to 55 or with 2221 to 2720. American Express is 15 digits starting with 34 or
                // 37. Only these digit patterns are checked.
                var visa = new Regex("^4[0-9]{12}(?:[0-9]{3})?$");
                var masterCard = new Regex("^(?:5[1-5][0-9]{2}|222[1-9]|22[3-9][0-9]|2[3-6][0-9]{2}|27[01][0-9]|2720)[0-9]{12}$");
                var americanEx = new Regex("^3[47][0-9]{13}$");
                // Spaces and dashes are removed before matching, so "4123 4567 8901 2345" becomes
                // 16 digits starting with 4 and passes as Visa.
                var cardnum = CardNumber.Replace(" ", "").Replace("-", "");

                if (!visa.IsMatch(cardnum) && !masterCard.IsMatch(cardnum) && !americanEx.IsMatch(cardnum))
                {
                    isValid = false;
                    CardNumberState = InputStates.Danger;
                    CardNumberStateMsg = "Card number isn't valid!";
                }
                else
                {
                    CardNumberState = InputStates.Default;
                    CardNumberStateMsg = null;
                }
            }

            // Only presence is checked here, not length or digits.
            if (string.IsNullOrEmpty(CardCvc))
            {
                isValid = false;
                CardCvcState = InputStates.Danger;
                CardCvcStateMsg = $"Cvc is required!";
            }
            else
            {
                CardCvcState = InputStates.Default;
                CardCvcStateMsg = null;
            }

            // Only the first failing expiry rule sets a message, in this order: both missing,
            // month missing, year missing, month 0 or above 12, year above 99, then a date in the
            // past. Only ExpiryStateMsg is updated here; ExpiryState keeps its value.
            if (ExpiryYear == null && ExpiryMonth == null)
            {
                isValid = false;
                ExpiryStateMsg = "Expiry date is required!";
            }
            else if (ExpiryMonth == null)
            {
                isValid = false;
                ExpiryStateMsg = "Expiry month is required!";
            }
            else if (ExpiryYear == null)
            {
                isValid = false;
                ExpiryStateMsg = "Expiry year is required!";
            }
            else if (ExpiryMonth > 12 || ExpiryMonth == 0)
            {
                isValid = false;
                ExpiryStateMsg = "Expiry month is invalid!";
            }
            else if (ExpiryYear > 99)
            {
                isValid = false;
                ExpiryStateMsg = "Expiry year is invalid!";
            }
            else if (ExpiryYear + 2000 < MinExpiryDate.Year || (ExpiryYear + 2000 <= MinExpiryDate.Year && ExpiryMonth < MinExpiryDate.Month))
            {
                // The two-digit year plus 2000 is compared with today, and the current month still
                // counts as valid. For example, in month 5 of the current year, month 4 of that
                // year fails and month 5 passes; any earlier year fails whatever the month.
                isValid = false;
                ExpiryStateMsg = "Future expiry date is required!";
            }
            else
            {
                ExpiryStateMsg = null;
            }

            return isValid;
        }

        #endregion
    }
}
