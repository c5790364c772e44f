using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// The product's backend: configuration, menus, customers and orders of the current system.
    /// Every call throws OfflineException when the backend cannot be reached.
    /// </summary>
    public interface IConfigurationDataService
    {
        Task ShakeApiHands();

        Task<List<Country>> SystenCountries();
        Task<SystemsCountries> GetSystemCountryBySubDomain(string subDomain);
        Task<SystemsCountries> GetSystemCountry(byte countryId);
        Task<List<SystemCountryUIModel>> GetSystemsCountriesForChangeCountry();
        Task<List<S_Languages>> GetAllLanguagesAndFlags(bool withFlags);
        Task<S_Languages> GetLanguageDetails(int languageId);
        Task<S_TextResources> GetTextResource(TextResourceKeys key);
        Task<string> GetSettingsValueBySystemId(string settingName);
        Task<List<CountryDialingCode>> GetCountryDialingCodes();

        Task<List<HomeListItemUIModel>> HomeListItems(int countryID, bool includeHidden);
        Task<List<SalesChannel>> GetSalesChannelBySystemID();
        Task<List<Branch>> GetBranchNamesBySystemId();
        Task<List<LocationListItemUIModel>> LocationListItems(int salesChannelId, byte countryId);
        /// <summary>
        /// The channel's branches in the country, nearest first, each with its distance from the
        /// point in the country's unit.
        /// </summary>
        Task<List<LocationListItemUIModel>> GetNearestLocations(int salesChannelId, byte countryId, double latitude, double longitude);

        Task<int> GetMenuID(int salesChannelId, int branchId, int oldMenuId = 0);
        Task<List<MenuCategory>> GetMenuCategories(int menuId, int branchId);
        Task<List<ProductListGroup>> GetProductListGroups(int branchId, int salesChannelId, int customerId);
        Task<List<ProductListItemUIModel>> GetProducts(int menuCategoryId, int branchId, int salesChannelId);
        Task<List<BestSellerProductsUIModel>> GetBestSellerProducts(int branchId, int salesChannelId);
        Task<List<SalesChannel>> GetProductSalesChannels(int productId);
        Task<List<SalesChannel>> GetMenuItemSalesChannels(int menuItemId);
        Task<List<MenuItem>> GetProductMenuItems(int productId, int salesChannelId);
        Task<ProductVariant> GetProductNutritionalInformation(int productVariantId);
        /// <summary>
        /// A menu item as its product page shows it: price, image, description and option groups.
        /// </summary>
        Task<ProductDetailsUIModel> GetProductDetails(int menuItemId);
        Task<IEnumerable<InstagramItemUIModel>> InstamPostProductsUI();

        Task<BagUIModel> ValidateBag(BagUIModel bag);
        Task<bool> CheckServiceChargeDiscount(int branchId, string code);

        /// <summary>
        /// A customer token for the email and password, or null when they do not match.
        /// </summary>
        Task<AuthResponse> CustomerSignIn(LoginDto loginDto);
        Task<PersonalDetailsUIModel> GetSignedInCustomer(AuthResponse authResponse);
        Task<PersonalDetailsUIModel> GetPersonalDetail(int customerId);
        /// <summary>
        /// Registers the customer with their password and phone number; false and the reason when
        /// the email address or mobile number is already in use.
        /// </summary>
        Task<Tuple<bool, string>> RegisterCustomer(Customer customer);
        Task<PersonalDetailsUIModel> UpdateCustomer(UpdateCustomerDto updateCustomer);
        Task DeleteCustomer(int customerId);
        Task<List<CustomerAddress>> GetCustomerAddresses(int customerId);
        Task<CustomerAddress> PostCustomerAddress(CustomerAddress customerAddress);
        Task<List<PersonalDetailsPaymentItemUIModel>> GetCustomerPaymentMethodsUI(int customerId, int countryId);
        Task<CustomerPaymentMethod> GetCustomerPaymentMethod(int customerPaymentMethodId);
        Task<CustomerPaymentMethod> AddEditCustomerPaymentMethod(CustomerPaymentMethod customerPaymentMethod);
        Task DeleteCustomerPaymentMethod(int customerPaymentMethodId);
        Task<bool> SetCustomerFavourite(int productVariantId, int customerId, bool addedToWishlist);
        Task<Tuple<bool, double, string>> ResendVerificationCodeExpiredInHours(VerificationData verificationData);
        Task<Tuple<bool, ushort, string>> ResendVerificationCode(VerificationData verificationData);
        Task<bool> CheckVerificationCode(VerificationData verificationData);
        Task<Tuple<bool, string>> SendPasswordResetCode(VerificationData verificationData);
        Task<int> CountUnreadNotifications(int customerId);
        Task<CustomerTransactionSumDto> GetCustomerPointsByBranch(int customerId, int branchId, int countryId);
        Task<CustomerTransactionSumDto> GetBranchLoyaltyScheme(int branchId, int countryId);
        Task<ResetCodeDto> CheckResetCodeAndGenerateNewGuid(string code);
        Task<bool> ResetPassword(ResetCodeDto resetCode);
        Task<Tuple<bool, string>> ChangePassword(ChangePasswordDto changePassword);
        Task<List<VoucherListUIModel>> GetCustomerVouchers(int customerId);

        /// <summary>
        /// The times the branch can have an order of the channel ready, from its wait time on.
        /// </summary>
        Task<List<CollectionTimeDto>> GetCollectionTimes(int branchId, int salesChannelId);
        /// <summary>
        /// Creates the order of the bag and its checkout session; the customer pays on the page at
        /// the reply's Url, which returns to returnUrl followed by "/" and the order's id.
        /// </summary>
        Task<CheckoutUrlDto> PostBag(BagUIModel bag, string returnUrl);
        /// <summary>
        /// The order as a bag, its OrderState saying whether it has been paid and placed.
        /// </summary>
        Task<BagUIModel> CompleteOnlineOrder(int orderId);
        /// <summary>
        /// The customer's placed orders, newest first.
        /// </summary>
        Task<List<BagUIModel>> GetCustomerOrders(int customerId);

        Task<List<CustomerInfoItem>> LinkCustomerInfoItems(byte countryId, int languageId);
        /// <summary>
        /// The FAQ's questions and answers in order, as text resources keyed Q1, A1, Q2, …
        /// </summary>
        Task<List<S_TextResources>> GetFaqs(int languageId);
        Task<CustomerInfoItem> CustomerIntoItemDetails(CustomerInfoItem customerInfoItem, int languageId);
        Task<List<FeedbackTypes>> GetFeedbackTypes();
    }
}
