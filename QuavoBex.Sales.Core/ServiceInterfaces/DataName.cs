/*
 * Each member is a key into local storage: its DataType gives the type stored under it, and
 * StoreIn sends it to Api or LoggedInUser storage. Some names differ only in spelling or case,
 * such as SystemID (int) and SystemId (string), or CustomerID and CustomerId. Each of these is a
 * separate member, so writing one leaves the other as it was.
 */
using System;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Names of the values kept in local storage. Each carries the type it is stored as and, where
    /// it is not kept in the default place, where it is stored.
    /// </summary>
    public enum DataName
    {
        /// <summary>
        /// Bag, BagData and CURRENT_SELECTED_SHOP_CART all hold a BagUIModel; LocationService reads
        /// the bag from Bag.
        /// </summary>
        [DataType(typeof(BagUIModel))] Bag,
        [DataType(typeof(BagUIModel))] BagData,
        [DataType(typeof(BagUIModel))] CURRENT_SELECTED_SHOP_CART,
        /// <summary>
        /// LocationService compares a chosen branch with BranchID to decide whether to empty the
        /// bag, and clears BranchID when the country changes.
        /// </summary>
        [DataType(typeof(int))] BranchID,
        [DataType(typeof(string))] BranchName,
        [DataType(typeof(LocationListItemUIModel))] BranchLocation,
        [DataType(typeof(int))] BranchCollectionWaitTime,
        /// <summary>
        /// CountryID is a byte, matching the byte country ids that IConfigurationDataService takes.
        /// </summary>
        [DataType(typeof(byte))] CountryID,
        [DataType(typeof(SystemsCountries))] Country,
        [DataType(typeof(SystemsCountries))] SystemCountry,
        [DataType(typeof(int))] SystemID,
        [DataType(typeof(string))] SystemId,
        [DataType(typeof(int))] RestaurantId,
        [DataType(typeof(int))] LanguageID,
        [DataType(typeof(int))] MenuID,
        [DataType(typeof(CustomerInfoItem))] MenuInfo,
        [DataType(typeof(CustomerInfoItem))] CustomerInfoItem,
        [DataType(typeof(int))] SalesChannelID,
        [DataType(typeof(string))] SalesChannelName,
        [DataType(typeof(SalesChannelType))] SalesChannelType,
        [DataType(typeof(SalesChannelType))] DefaultSalesChannel,
        [DataType(typeof(int))] SelectedProviderLocationID,
        [DataType(typeof(int))] OrderID,
        [DataType(typeof(string))] TableNumber,
        /// <summary>
        /// DataVersion is the only key kept in Api storage.
        /// </summary>
        [DataType(typeof(Guid)), StoreIn(Storage.Api)] DataVersion,
        /// <summary>
        /// AccountService treats a stored CustomerID above zero as signed in, and clears it on
        /// sign-out together with PersonalDetails and MyToken.
        /// </summary>
        [DataType(typeof(int)), StoreIn(Storage.LoggedInUser)] CustomerID,
        [DataType(typeof(int)), StoreIn(Storage.LoggedInUser)] CustomerId,
        /// <summary>
        /// IsLoggedIn is set true when a customer is stored and false on sign-out, but the
        /// signed-in checks read CustomerID rather than this flag.
        /// </summary>
        [DataType(typeof(bool)), StoreIn(Storage.LoggedInUser)] IsLoggedIn,
        /// <summary>
        /// Mirrors AccountService.IsGuestModeOn and sits in default storage rather than
        /// LoggedInUser storage.
        /// </summary>
        [DataType(typeof(bool))] CheckoutGuestModeActive,
        [DataType(typeof(PersonalDetailsUIModel)), StoreIn(Storage.LoggedInUser)] PersonalDetails,
        [DataType(typeof(string)), StoreIn(Storage.LoggedInUser)] MyToken,
        [DataType(typeof(string)), StoreIn(Storage.LoggedInUser)] BackofficeUserToken,
        [DataType(typeof(string)), StoreIn(Storage.LoggedInUser)] TokenID,
        [DataType(typeof(string)), StoreIn(Storage.LoggedInUser)] UserId,
        [DataType(typeof(string))] CurrentBranch,
        [DataType(typeof(int))] CurrentBranchID,
        [DataType(typeof(byte))] CurrentCountryID,
        [DataType(typeof(int))] DefaultLangID,
        [DataType(typeof(bool))] ManageBranch,
        [DataType(typeof(bool))] ManagePerBranch,
        [DataType(typeof(string))] ManageBranchId,
        [DataType(typeof(string))] BranchIdEncode,
    }
}
