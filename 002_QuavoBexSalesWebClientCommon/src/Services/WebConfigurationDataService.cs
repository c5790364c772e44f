using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    /// <summary>
    /// The backend's configuration API. Each member is one call to
    /// "/api/System/{systemId}/{resource}/{member name}": simple arguments go in the query, a
    /// model goes as the JSON body of a POST, and deletions use DELETE.
    /// </summary>
    public class WebConfigurationDataService : BaseHttpClientService, IConfigurationDataService
    {
        public WebConfigurationDataService(Globals globals, ILocalStorageService localStorageService, ICacheService cacheService, IEnvironmentInfoService environmentInfoService, ILoggingApiService loggingApiService)
            : base(globals, localStorageService, cacheService, environmentInfoService, loggingApiService)
        {
        }

        private string Url(string resource, string action, object query = null) => SystemUrl(_globals.SalesConfigurationApiBaseUrl, resource, action, query);

        private string OrdersUrl(string action, object query = null) => SystemUrl(_globals.OrdersApiBaseUrl, "Orders", action, query);

        public Task ShakeApiHands() => GetAsync<object>(Url("Health", nameof(ShakeApiHands)));

        public Task<SystemsCountries> GetSystemCountry(byte countryId) => GetAsync<SystemsCountries>(Url("Countries", nameof(GetSystemCountry), new { countryId }));

        public Task<AuthResponse> CustomerSignIn(LoginDto loginDto) => PostAsync<AuthResponse>(Url("Customers", nameof(CustomerSignIn)), loginDto);

        public Task<PersonalDetailsUIModel> GetSignedInCustomer(AuthResponse authResponse) => PostAsync<PersonalDetailsUIModel>(Url("Customers", nameof(GetSignedInCustomer)), authResponse);

        public Task<Tuple<bool, ushort, string>> ResendVerificationCode(VerificationData verificationData) => PostAsync<Tuple<bool, ushort, string>>(Url("Customers", nameof(ResendVerificationCode)), verificationData);

        public Task<bool> CheckVerificationCode(VerificationData verificationData) => PostAsync<bool>(Url("Customers", nameof(CheckVerificationCode)), verificationData);

        public Task<Tuple<bool, string>> SendPasswordResetCode(VerificationData verificationData) => PostAsync<Tuple<bool, string>>(Url("Customers", nameof(SendPasswordResetCode)), verificationData);

        public Task<int> CountUnreadNotifications(int customerId) => GetAsync<int>(Url("Customers", nameof(CountUnreadNotifications), new { customerId }));

        public Task<CustomerTransactionSumDto> GetCustomerPointsByBranch(int customerId, int branchId, int countryId) => GetAsync<CustomerTransactionSumDto>(Url("Customers", nameof(GetCustomerPointsByBranch), new { customerId, branchId, countryId }));

        public Task<CustomerTransactionSumDto> GetBranchLoyaltyScheme(int branchId, int countryId) => GetAsync<CustomerTransactionSumDto>(Url("Loyalty", nameof(GetBranchLoyaltyScheme), new { branchId, countryId }));

        public Task<List<CountryDialingCode>> GetCountryDialingCodes() => GetAsync<List<CountryDialingCode>>(Url("Countries", nameof(GetCountryDialingCodes)));

        public Task<Tuple<bool, string>> ChangePassword(ChangePasswordDto changePassword) => PostAsync<Tuple<bool, string>>(Url("Customers", nameof(ChangePassword)), changePassword);

        public Task<List<VoucherListUIModel>> GetCustomerVouchers(int customerId) => GetAsync<List<VoucherListUIModel>>(Url("Vouchers", nameof(GetCustomerVouchers), new { customerId }));

        public Task<List<S_TextResources>> GetFaqs(int languageId) => GetAsync<List<S_TextResources>>(Url("CustomerInfo", nameof(GetFaqs), new { languageId }));

        public Task<List<Country>> SystenCountries() => GetAsync<List<Country>>(Url("Countries", nameof(SystenCountries)));

        public Task<SystemsCountries> GetSystemCountryBySubDomain(string subDomain) => GetAsync<SystemsCountries>(Url("Countries", nameof(GetSystemCountryBySubDomain), new { subDomain }));

        public Task<List<SystemCountryUIModel>> GetSystemsCountriesForChangeCountry() => GetAsync<List<SystemCountryUIModel>>(Url("Countries", nameof(GetSystemsCountriesForChangeCountry)));

        public Task<List<S_Languages>> GetAllLanguagesAndFlags(bool withFlags) => GetAsync<List<S_Languages>>(Url("Languages", nameof(GetAllLanguagesAndFlags), new { withFlags }));

        public Task<S_Languages> GetLanguageDetails(int languageId) => GetAsync<S_Languages>(Url("Languages", nameof(GetLanguageDetails), new { languageId }));

        public Task<S_TextResources> GetTextResource(TextResourceKeys key) => GetAsync<S_TextResources>(Url("TextResources", nameof(GetTextResource), new { key }));

        public Task<string> GetSettingsValueBySystemId(string settingName) => GetAsync<string>(Url("Settings", nameof(GetSettingsValueBySystemId), new { settingName }));

        public Task<List<HomeListItemUIModel>> HomeListItems(int countryID, bool includeHidden) => GetAsync<List<HomeListItemUIModel>>(Url("SalesChannels", nameof(HomeListItems), new { countryID, includeHidden }));

        public Task<List<SalesChannel>> GetSalesChannelBySystemID() => GetAsync<List<SalesChannel>>(Url("SalesChannels", nameof(GetSalesChannelBySystemID)));

        public Task<List<SalesChannel>> GetProductSalesChannels(int productId) => GetAsync<List<SalesChannel>>(Url("SalesChannels", nameof(GetProductSalesChannels), new { productId }));

        public Task<List<SalesChannel>> GetMenuItemSalesChannels(int menuItemId) => GetAsync<List<SalesChannel>>(Url("SalesChannels", nameof(GetMenuItemSalesChannels), new { menuItemId }));

        public Task<List<Branch>> GetBranchNamesBySystemId() => GetAsync<List<Branch>>(Url("Branches", nameof(GetBranchNamesBySystemId)));

        public Task<List<LocationListItemUIModel>> LocationListItems(int salesChannelId, byte countryId) => GetAsync<List<LocationListItemUIModel>>(Url("Branches", nameof(LocationListItems), new { salesChannelId, countryId }));

        public Task<List<LocationListItemUIModel>> GetNearestLocations(int salesChannelId, byte countryId, double latitude, double longitude) => GetAsync<List<LocationListItemUIModel>>(Url("Branches", nameof(GetNearestLocations), new { salesChannelId, countryId, latitude, longitude }));

        public Task<int> GetMenuID(int salesChannelId, int branchId, int oldMenuId = 0) => GetAsync<int>(Url("Menus", nameof(GetMenuID), new { salesChannelId, branchId, oldMenuId }));

        public Task<List<MenuCategory>> GetMenuCategories(int menuId, int branchId) => GetAsync<List<MenuCategory>>(Url("Menus", nameof(GetMenuCategories), new { menuId, branchId }));

        public Task<List<ProductListGroup>> GetProductListGroups(int branchId, int salesChannelId, int customerId) => GetAsync<List<ProductListGroup>>(Url("Menus", nameof(GetProductListGroups), new { branchId, salesChannelId, customerId }));

        public Task<List<ProductListItemUIModel>> GetProducts(int menuCategoryId, int branchId, int salesChannelId) => GetAsync<List<ProductListItemUIModel>>(Url("Menus", nameof(GetProducts), new { menuCategoryId, branchId, salesChannelId }));

        public Task<List<BestSellerProductsUIModel>> GetBestSellerProducts(int branchId, int salesChannelId) => GetAsync<List<BestSellerProductsUIModel>>(Url("Menus", nameof(GetBestSellerProducts), new { branchId, salesChannelId }));

        public Task<List<MenuItem>> GetProductMenuItems(int productId, int salesChannelId) => GetAsync<List<MenuItem>>(Url("Menus", nameof(GetProductMenuItems), new { productId, salesChannelId }));

        public Task<ProductVariant> GetProductNutritionalInformation(int productVariantId) => GetAsync<ProductVariant>(Url("Menus", nameof(GetProductNutritionalInformation), new { productVariantId }));

        public Task<IEnumerable<InstagramItemUIModel>> InstamPostProductsUI() => GetAsync<IEnumerable<InstagramItemUIModel>>(Url("Instagram", nameof(InstamPostProductsUI)));

        public Task<BagUIModel> ValidateBag(BagUIModel bag) => PostAsync<BagUIModel>(OrdersUrl(nameof(ValidateBag)), bag);

        public Task<bool> CheckServiceChargeDiscount(int branchId, string code) => GetAsync<bool>(OrdersUrl(nameof(CheckServiceChargeDiscount), new { branchId, code }));

        public Task<PersonalDetailsUIModel> GetPersonalDetail(int customerId) => GetAsync<PersonalDetailsUIModel>(Url("Customers", nameof(GetPersonalDetail), new { customerId }));

        public Task<List<CustomerAddress>> GetCustomerAddresses(int customerId) => GetAsync<List<CustomerAddress>>(Url("Customers", nameof(GetCustomerAddresses), new { customerId }));

        public Task<CustomerAddress> PostCustomerAddress(CustomerAddress customerAddress) => PostAsync<CustomerAddress>(Url("Customers", nameof(PostCustomerAddress)), customerAddress);

        public Task<List<PersonalDetailsPaymentItemUIModel>> GetCustomerPaymentMethodsUI(int customerId, int countryId) => GetAsync<List<PersonalDetailsPaymentItemUIModel>>(Url("Customers", nameof(GetCustomerPaymentMethodsUI), new { customerId, countryId }));

        public Task<CustomerPaymentMethod> GetCustomerPaymentMethod(int customerPaymentMethodId) => GetAsync<CustomerPaymentMethod>(Url("Customers", nameof(GetCustomerPaymentMethod), new { customerPaymentMethodId }));

        public Task<CustomerPaymentMethod> AddEditCustomerPaymentMethod(CustomerPaymentMethod customerPaymentMethod) => PostAsync<CustomerPaymentMethod>(Url("Customers", nameof(AddEditCustomerPaymentMethod)), customerPaymentMethod);

        public Task DeleteCustomerPaymentMethod(int customerPaymentMethodId) => DeleteAsync(Url("Customers", nameof(DeleteCustomerPaymentMethod), new { customerPaymentMethodId }));

        public Task<bool> SetCustomerFavourite(int productVariantId, int customerId, bool addedToWishlist) => PostAsync<bool>(Url("Customers", nameof(SetCustomerFavourite), new { productVariantId, customerId, addedToWishlist }), null);

        public Task<Tuple<bool, double, string>> ResendVerificationCodeExpiredInHours(VerificationData verificationData) => PostAsync<Tuple<bool, double, string>>(Url("Customers", nameof(ResendVerificationCodeExpiredInHours)), verificationData);

        public Task<ResetCodeDto> CheckResetCodeAndGenerateNewGuid(string code) => GetAsync<ResetCodeDto>(Url("Customers", nameof(CheckResetCodeAndGenerateNewGuid), new { code }));

        public Task<bool> ResetPassword(ResetCodeDto resetCode) => PostAsync<bool>(Url("Customers", nameof(ResetPassword)), resetCode);

        public Task<List<CustomerInfoItem>> LinkCustomerInfoItems(byte countryId, int languageId) => GetAsync<List<CustomerInfoItem>>(Url("CustomerInfo", nameof(LinkCustomerInfoItems), new { countryId, languageId }));

        public Task<CustomerInfoItem> CustomerIntoItemDetails(CustomerInfoItem customerInfoItem, int languageId) => PostAsync<CustomerInfoItem>(Url("CustomerInfo", nameof(CustomerIntoItemDetails), new { languageId }), customerInfoItem);

        public Task<List<FeedbackTypes>> GetFeedbackTypes() => GetAsync<List<FeedbackTypes>>(Url("Feedback", nameof(GetFeedbackTypes)));
    }
}
