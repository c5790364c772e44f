/*
 * Holds session-wide state for the ordering UI: the header's title, landing-page flag, sub-header
 * visibility and back button, plus branch, sales channel, customer, token, bag and device details.
 * PageTitle, IsLandingPage, HasSubHeader, SubHeaderBackBtnText, SubDomainName, BranchName and
 * BranchCollectionWaitTime raise a matching event only when the assigned value differs from the
 * stored one, so subscribers redraw only on real changes. The remaining properties just store
 * values and notify no one, so readers must fetch them again whenever they need the current value.
 * Pages such as InformationTextPage get the service as a cascading parameter and write the header
 * properties. The back button's behaviour is whatever delegate was last assigned to
 * SubHeaderBackBtnAction.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

public class SharedDataService
{
    /// <summary>
    /// Used only by GetSubDomainName, to resolve URLs against the app's base URI.
    /// </summary>
    NavigationManager _navigationManager;
    public SharedDataService(NavigationManager NavigationManager)
    {
        _navigationManager = NavigationManager;
    }
    /// <summary>
    /// Static, unlike every other field, so all SharedDataService instances in the process read and
    /// write one shared title.
    /// </summary>
    private static string _pageTitle;
    /// <summary>
    /// Subscribers get the service as sender and the new title; the event is raised synchronously
    /// inside the setter, before the assignment returns.
    /// </summary>
    public event EventHandler<string> PageTitleChanged;
    public string PageTitle
    {
        get
        {
            return _pageTitle;
        }
        set
        {
            // String != is an ordinal, case-sensitive comparison, so "Menu" to "menu" counts as a
            // change, while assigning the same title again raises nothing.
            if (_pageTitle != value)
            {
                _pageTitle = value;
                OnPageTitleChanged(value);
            }
        }
    }

    /// <summary>
    /// Each On...Changed hook is protected virtual, so a subclass can add behaviour; the base only
    /// raises the event when at least one handler is attached.
    /// </summary>
    protected virtual void OnPageTitleChanged(string newValue)
    {
        PageTitleChanged?.Invoke(this, newValue);
    }

    /// <summary>
    /// Starts true, so the UI counts as being on the landing page until a page sets it to false, as
    /// InformationTextPage does.
    /// </summary>
    private bool _isLandingPage = true;

    public event EventHandler<bool> IsLandingPageChanged;
    public bool IsLandingPage
    {
        get
        {
            return _isLandingPage;
        }
        set
        {
            if (_isLandingPage != value)
            {
                _isLandingPage = value;
                OnIsLandingPageChanged(value);
            }
        }
    }

    protected virtual void OnIsLandingPageChanged(bool newValue)
    {
        IsLandingPageChanged?.Invoke(this, newValue);
    }

    /// <summary>
    /// Starts false, so no sub-header is shown until a page turns it on.
    /// </summary>
    private bool _hasSubHeader;
    public event EventHandler<bool> HasSubHeaderChanged;
    public bool HasSubHeader
    {
        get
        {
            return _hasSubHeader;
        }
        set
        {
            if (_hasSubHeader != value)
            {
                _hasSubHeader = value;
                OnHasSubHeaderChanged(value);
            }
        }
    }


    protected virtual void OnHasSubHeaderChanged(bool newValue)
    {
        HasSubHeaderChanged?.Invoke(this, newValue);
    }

    /// <summary>
    /// Null until a page sets it; setting it to null later counts as a change and raises the event
    /// with null.
    /// </summary>
    private string _subHeaderBackBtnText;
    public event EventHandler<string> SubHeaderBackBtnTextChanged;

    public string SubHeaderBackBtnText
    {
        get
        {
            return _subHeaderBackBtnText;
        }
        set
        {
            if (_subHeaderBackBtnText != value)
            {
                _subHeaderBackBtnText = value;
                OnSubHeaderBackBtnTextChanged(value);
            }
        }
    }


    protected virtual void OnSubHeaderBackBtnTextChanged(string newValue)
    {
        SubHeaderBackBtnTextChanged?.Invoke(this, newValue);
    }

    /// <summary>
    /// A plain property with no change event, so the last page to assign it decides what Back does.
    /// The stored delegate keeps a reference to that page instance.
    /// </summary>
    public Action SubHeaderBackBtnAction { get; set; }

    /// <summary>
    /// Does nothing when no action has been assigned.
    /// </summary>
    public void PerformSubHeaderBackBtnAction()
    {
        SubHeaderBackBtnAction?.Invoke();
    }


    /// <summary>
    /// Stored only by assignment; GetSubDomainName computes a value but does not write it here.
    /// </summary>
    private string _subDomainName;
    public event EventHandler<string> SubDomainNameChanged;

    public string SubDomainName
    {
        get
        {
            return _subDomainName;
        }
        set
        {
            if (_subDomainName != value)
            {
                _subDomainName = value;
                OnSubDomainNameChanged(value);
            }
        }
    }

    protected virtual void OnSubDomainNameChanged(string newValue)
    {
        SubDomainNameChanged?.Invoke(this, newValue);
    }

    private string _branchName;
    public event EventHandler<string> BranchNameChanged;

    public string BranchName
    {
        get
        {
            return _branchName;
        }
        set
        {
            if (_branchName != value)
            {
                _branchName = value;
                OnBranchNameChanged(value);
            }
        }
    }

    protected virtual void OnBranchNameChanged(string newValue)
    {
        BranchNameChanged?.Invoke(this, newValue);
    }

    /// <summary>
    /// Nullable comparison: null to 15 and 15 to 20 raise the event, while null to null or 15 to 15
    /// do not.
    /// </summary>
    private int? _branchCollectionWaitTime;
    public event EventHandler<int?> BranchCollectionWaitTimeChanged;

    public int? BranchCollectionWaitTime
    {
        get
        {
            return _branchCollectionWaitTime;
        }
        set
        {
            if (_branchCollectionWaitTime != value)
            {
                _branchCollectionWaitTime = value;
                OnBranchCollectionWaitTimeChanged(value);
            }
        }
    }

    protected virtual void OnBranchCollectionWaitTimeChanged(int? newValue)
    {
        BranchCollectionWaitTimeChanged?.Invoke(this, newValue);
    }
    /// <summary>
    /// From here on, setters only store the value and raise no event, so UI showing these values
    /// must read them again itself.
    /// </summary>
    private byte? _countryID;
    public byte? CountryID
    {
        get
        {
            return _countryID;
        }
        set
        {
            _countryID = value;
        }
    }
    private int? _branchID;
    public int? BranchID
    {
        get
        {
            return _branchID;
        }
        set
        {
            _branchID = value;
        }
    }
    private int? _salesChannelID;
    public int? SalesChannelID
    {
        get
        {
            return _salesChannelID;
        }
        set
        {
            _salesChannelID = value;
        }
    }
    private string _salesChannelName;
    public string SalesChannelName
    {
        get
        {
            return _salesChannelName;
        }
        set
        {
            _salesChannelName = value;
        }
    }
    /// <summary>
    /// A reference is stored, not a copy, so changes made through any holder of the model are seen
    /// here too.
    /// </summary>
    private PersonalDetailsUIModel _customerPersonalDetails;
    public PersonalDetailsUIModel CustomerPersonalDetails
    {
        get
        {
            return _customerPersonalDetails;
        }
        set
        {
            _customerPersonalDetails = value;
        }
    }

    private int? _customerID;
    public int? CustomerID
    {
        get
        {
            return _customerID;
        }
        set
        {
            _customerID = value;
        }
    }

    private int? _systemID;
    public int? SystemID
    {
        get
        {
            return _systemID;
        }
        set
        {
            _systemID = value;
        }
    }

    private int? _lastCustomerID;
    public int? LastCustomerID
    {
        get
        {
            return _lastCustomerID;
        }
        set
        {
            _lastCustomerID = value;
        }
    }

    private string _tableNumber;
    public string TableNumber
    {
        get
        {
            return _tableNumber;
        }
        set
        {
            _tableNumber = value;
        }
    }


    /// <summary>
    /// AuthToken, RefreshToken and TokenExpiry are independent fields; this class never relates
    /// TokenExpiry to the current time or clears the tokens.
    /// </summary>
    private string _authToken;
    public string AuthToken
    {
        get
        {
            return _authToken;
        }
        set
        {
            _authToken = value;
        }
    }

    private string _refreshToken;
    public string RefreshToken
    {
        get
        {
            return _refreshToken;
        }
        set
        {
            _refreshToken = value;
        }
    }

    private DateTime? _tokenExpiry;
    public DateTime? TokenExpiry
    {
        get
        {
            return _tokenExpiry;
        }
        set
        {
            _tokenExpiry = value;
        }
    }

    /// <summary>
    /// Nullable, so null is a third state apart from true and false.
    /// </summary>
    private bool? _loggedIn;
    public bool? LoggedIn
    {
        get
        {
            return _loggedIn;
        }
        set
        {
            _loggedIn = value;
        }
    }

    private Globals _globals;
    public Globals Globals
    {
        get
        {
            return _globals;
        }
        set
        {
            _globals = value;
        }
    }

    /// <summary>
    /// The same BagUIModel object is shared by everyone who reads Bag, so edits to it are not
    /// notified and need no reassignment.
    /// </summary>
    private BagUIModel _bag;
    public BagUIModel Bag
    {
        get
        {
            return _bag;
        }
        set
        {
            _bag = value;
        }
    }
    private Currency _currency;
    public Currency Currency
    {
        get
        {
            return _currency;
        }
        set
        {
            _currency = value;
        }
    }
    private LocationListItemUIModel _branchLocation;
    public LocationListItemUIModel BranchLocation
    {
        get
        {
            return _branchLocation;
        }
        set
        {
            _branchLocation = value;
        }
    }
    private SalesChannelType? _salesChannelType;
    public SalesChannelType? SalesChannelType
    {
        get
        {
            return _salesChannelType;
        }
        set
        {
            _salesChannelType = value;
        }
    }
    private SystemsCountries _systemCountry;
    public SystemsCountries SystemCountry
    {
        get
        {
            return _systemCountry;
        }
        set
        {
            _systemCountry = value;
        }
    }

    private int? _languageID;
    public int? LanguageID
    {
        get
        {
            return _languageID;
        }
        set
        {
            _languageID = value;
        }
    }

    /// <summary>
    /// Nullable, so a null percentage is distinct from 0.
    /// </summary>
    private decimal? _salesChannelServiceChargePercent;
    public decimal? SalesChannelServiceChargePercent
    {
        get
        {
            return _salesChannelServiceChargePercent;
        }
        set
        {
            _salesChannelServiceChargePercent = value;
        }
    }

    private Guid? _dataVersion;
    public Guid? DataVersion
    {
        get
        {
            return _dataVersion;
        }
        set
        {
            _dataVersion = value;
        }
    }

    private int? _providerLocationID;
    public int? ProviderLocationID
    {
        get
        {
            return _providerLocationID;
        }
        set
        {
            _providerLocationID = value;
        }
    }

    private bool? _isAllYouCanEatRead;
    public bool? IsAllYouCanEatRead
    {
        get
        {
            return _isAllYouCanEatRead;
        }
        set
        {
            _isAllYouCanEatRead = value;
        }
    }

    private bool? _discountCodeVisible;
    public bool? DiscountCodeVisible
    {
        get
        {
            return _discountCodeVisible;
        }
        set
        {
            _discountCodeVisible = value;
        }
    }
    private int? _menuID;
    public int? MenuID
    {
        get
        {
            return _menuID;
        }
        set
        {
            _menuID = value;
        }
    }

    private bool? _isNewAddressAddedForCheckOut;
    public bool? IsNewAddressAddedForCheckOut
    {
        get
        {
            return _isNewAddressAddedForCheckOut;
        }
        set
        {
            _isNewAddressAddedForCheckOut = value;
        }
    }


    private bool? _checkoutGuestModeActive;
    public bool? CheckoutGuestModeActive
    {
        get
        {
            return _checkoutGuestModeActive;
        }
        set
        {
            _checkoutGuestModeActive = value;
        }
    }


    private decimal? _fixedServiceCharge;
    public decimal? FixedServiceCharge
    {
        get
        {
            return _fixedServiceCharge;
        }
        set
        {
            _fixedServiceCharge = value;
        }
    }

    private string _branchIdEncoded;
    public string BranchIdEncoded
    {
        get
        {
            return _branchIdEncoded;
        }
        set
        {
            _branchIdEncoded = value;
        }
    }

    private bool? _managePerBranchSetting;
    public bool? ManagePerBranchSetting
    {
        get
        {
            return _managePerBranchSetting;
        }
        set
        {
            _managePerBranchSetting = value;
        }
    }

    /// <summary>
    /// Null until assigned; the list reference is shared, so adding to it changes it for every
    /// reader.
    /// </summary>
    private List<VoucherListUIModel> _voucherList;
    public List<VoucherListUIModel> VoucherList
    {
        get
        {
            return _voucherList;
        }
        set
        {
            _voucherList = value;
        }
    }

    private bool? _showAllergyPopup;
    public bool? ShowAllergyPopup
    {
        get
        {
            return _showAllergyPopup;
        }
        set
        {
            _showAllergyPopup = value;
        }
    }

    private int? _orderID;
    public int? OrderID
    {
        get
        {
            return _orderID;
        }
        set
        {
            _orderID = value;
        }
    }

    private string _token;
    public string Token
    {
        get
        {
            return _token;
        }
        set
        {
            _token = value;
        }
    }

    private string _userID;
    public string UserID
    {
        get
        {
            return _userID;
        }
        set
        {
            _userID = value;
        }
    }

    private int? _giftCardID;
    public int? GiftCardID
    {
        get
        {
            return _giftCardID;
        }
        set
        {
            _giftCardID = value;
        }
    }
    private BuyGiftCardDto _giftCardDto;
    public BuyGiftCardDto GiftCardDto
    {
        get
        {
            return _giftCardDto;
        }
        set
        {
            _giftCardDto = value;
        }
    }

    private PlatformType? _platformType;
    public PlatformType? PlatformType
    {
        get
        {
            return _platformType;
        }
        set
        {
            _platformType = value;
        }
    }

    /// <summary>
    /// Uses the same BagUIModel type as Bag, but it is a separate field, so assigning one leaves
    /// the other unchanged.
    /// </summary>
    private BagUIModel _orderHistory;
    public BagUIModel OrderHistory
    {
        get
        {
            return _orderHistory;
        }
        set
        {
            _orderHistory = value;
        }
    }

    /// <summary>
    /// Null until assigned; nothing in this class generates the Guid.
    /// </summary>
    private Guid? _webSessionID;
    public Guid? WebSessionID
    {
        get
        {
            return _webSessionID;
        }
        set
        {
            _webSessionID = value;
        }
    }

    private string _deviceID;
    public string DeviceID
    {
        get
        {
            return _deviceID;
        }
        set
        {
            _deviceID = value;
        }
    }

    /// <summary>
    /// Resolves url against the base URI, then returns the host's first dot-separated label. For
    /// example, host "a.b.c" gives "a", and a host without dots such as "localhost" is returned
    /// whole. It never awaits, so it finishes synchronously and returns an already completed task.
    /// </summary>
    public async Task<string> GetSubDomainName(string url)
    {
        return _navigationManager.ToAbsoluteUri(url).Host.Split('.')[0];
    }
}
