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
    public class WebConfigurationDataService : BaseHttpClientService, IConfigurationDataService, IWebConfigurationDataService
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

        public Task<Tuple<bool, string>> RegisterCustomer(Customer customer) => PostAsync<Tuple<bool, string>>(Url("Customers", nameof(RegisterCustomer)), customer);

        public Task<PersonalDetailsUIModel> UpdateCustomer(UpdateCustomerDto updateCustomer) => PostAsync<PersonalDetailsUIModel>(Url("Customers", nameof(UpdateCustomer)), updateCustomer);

        public Task DeleteCustomer(int customerId) => DeleteAsync(Url("Customers", nameof(DeleteCustomer), new { customerId }));

        public Task<bool> CheckVerificationCode(VerificationData verificationData) => PostAsync<bool>(Url("Customers", nameof(CheckVerificationCode)), verificationData);

        public Task<Tuple<bool, string>> SendPasswordResetCode(VerificationData verificationData) => PostAsync<Tuple<bool, string>>(Url("Customers", nameof(SendPasswordResetCode)), verificationData);

        public Task<int> CountUnreadNotifications(int customerId) => GetAsync<int>(Url("Customers", nameof(CountUnreadNotifications), new { customerId }));

        public Task<CustomerTransactionSumDto> GetCustomerPointsByBranch(int customerId, int branchId, int countryId) => GetAsync<CustomerTransactionSumDto>(Url("Customers", nameof(GetCustomerPointsByBranch), new { customerId, branchId, countryId }));

        public Task<CustomerTransactionSumDto> GetBranchLoyaltyScheme(int branchId, int countryId) => GetAsync<CustomerTransactionSumDto>(Url("Loyalty", nameof(GetBranchLoyaltyScheme), new { branchId, countryId }));

        public Task<List<CountryDialingCode>> GetCountryDialingCodes() => GetAsync<List<CountryDialingCode>>(Url("Countries", nameof(GetCountryDialingCodes)));

        public Task<Tuple<bool, string>> ChangePassword(ChangePasswordDto changePassword) => PostAsync<Tuple<bool, string>>(Url("Customers", nameof(ChangePassword)), changePassword);

        public Task<List<VoucherListUIModel>> GetCustomerVouchers(int customerId) => GetAsync<List<VoucherListUIModel>>(Url("Vouchers", nameof(GetCustomerVouchers), new { customerId }));

        public Task<List<CollectionTimeDto>> GetCollectionTimes(int branchId, int salesChannelId) => GetAsync<List<CollectionTimeDto>>(OrdersUrl(nameof(GetCollectionTimes), new { branchId, salesChannelId }));

        public Task<CheckoutUrlDto> PostBag(BagUIModel bag, string returnUrl) => PostAsync<CheckoutUrlDto>(OrdersUrl(nameof(PostBag), new { returnUrl }), bag);

        public Task<BagUIModel> CompleteOnlineOrder(int orderId) => GetAsync<BagUIModel>(OrdersUrl(nameof(CompleteOnlineOrder), new { orderId }));

        public Task<List<BagUIModel>> GetCustomerOrders(int customerId) => GetAsync<List<BagUIModel>>(OrdersUrl(nameof(GetCustomerOrders), new { customerId }));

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

        public Task<ProductDetailsUIModel> GetProductDetails(int menuItemId) => GetAsync<ProductDetailsUIModel>(Url("Menus", nameof(GetProductDetails), new { menuItemId }));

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

        public Task<InstagramAccountDetails> GetInstagramAccessToken(string code, string redirectUrl) => GetAsync<InstagramAccountDetails>(Url("Instagram", nameof(GetInstagramAccessToken), new { code, redirectUrl }));

        public Task<InstagramAccountDetails> GetInstagramAccountDetails() => GetAsync<InstagramAccountDetails>(Url("Instagram", nameof(GetInstagramAccountDetails)));

        public Task<InstagramAccountDetails> PostInstagramAccountDetails(InstagramAccountDetails instagramAccountDetails) => PostAsync<InstagramAccountDetails>(Url("Instagram", nameof(PostInstagramAccountDetails)), instagramAccountDetails);

        public Task DeleteInstagramAccountDetails(int systemID) => DeleteAsync(Url("Instagram", nameof(DeleteInstagramAccountDetails), new { systemID }));

        /// <summary>
        /// The Instagram graph address goes to the backend as a query value; the backend makes the
        /// call.
        /// </summary>
        public Task<Core.Models.Instagram.InstagramUser> GetIntagramUser(string url) => GetAsync<Core.Models.Instagram.InstagramUser>(Url("Instagram", nameof(GetIntagramUser), new { url }));

        public Task<Core.Models.Instagram.InstagramMediaResponse> GetInstagramMediaResponse(string url) => GetAsync<Core.Models.Instagram.InstagramMediaResponse>(Url("Instagram", nameof(GetInstagramMediaResponse), new { url }));

        public Task<List<InstagramPostProductDto>> GetInstagramPostProducts() => GetAsync<List<InstagramPostProductDto>>(Url("Instagram", nameof(GetInstagramPostProducts)));

        public Task SaveInstagramPostProductBulk(IEnumerable<InstagramPostProduct> instagramPostProducts) => PostAsync(Url("Instagram", nameof(SaveInstagramPostProductBulk)), instagramPostProducts);

        public Task RemoveProductFromInstagramPost(string id, int productID) => DeleteAsync(Url("Instagram", nameof(RemoveProductFromInstagramPost), new { id, productID }));

        public Task<List<Campaign>> Campaigns() => GetAsync<List<Campaign>>(Url("Campaigns", nameof(Campaigns)));

        public Task<Campaign> GetCampaign(int id) => GetAsync<Campaign>(Url("Campaigns", nameof(GetCampaign), new { id }));

        public Task<Campaign> PostCampaign(Campaign campaign) => PostAsync<Campaign>(Url("Campaigns", nameof(PostCampaign)), campaign);

        public Task<Campaign> UpdateCampaign(Campaign campaign) => PostAsync<Campaign>(Url("Campaigns", nameof(UpdateCampaign)), campaign);

        public Task DeleteCampaign(int id) => DeleteAsync(Url("Campaigns", nameof(DeleteCampaign), new { id }));

        public Task<List<DefaultCustomerDto>> GetCampaignCustomer(int id) => GetAsync<List<DefaultCustomerDto>>(Url("Campaigns", nameof(GetCampaignCustomer), new { id }));

        public Task<NotificationRequestResponse> SendNotification(NotificationDto notificationDto) => PostAsync<NotificationRequestResponse>(Url("Notifications", nameof(SendNotification)), notificationDto);

        public Task<List<FaqDto>> GetFaqList() => GetAsync<List<FaqDto>>(Url("Faqs", nameof(GetFaqList)));

        public Task<FaqDto> GetFaqItemByFaqId(int id) => GetAsync<FaqDto>(Url("Faqs", nameof(GetFaqItemByFaqId), new { id }));

        public Task<FaqDto> UpdateFaqItem(FaqDto faqItem) => PostAsync<FaqDto>(Url("Faqs", nameof(UpdateFaqItem)), faqItem);

        public Task<List<FaqDto>> DeleteFaqItem(int id) => DeleteAsync<List<FaqDto>>(Url("Faqs", nameof(DeleteFaqItem), new { id }));

        public Task<CustomerInfoItem> GetCustomerIntoItem(int customerInfoItemId) => GetAsync<CustomerInfoItem>(Url("CustomerInfo", nameof(GetCustomerIntoItem), new { customerInfoItemId }));

        public Task<CustomerInfoItem> UpdateCustomerIntoItem(CustomerInfoItem customerInfoItem) => PostAsync<CustomerInfoItem>(Url("CustomerInfo", nameof(UpdateCustomerIntoItem)), customerInfoItem);

        public Task<CustomerInfoItem> InsertCustomerIntoItem(CustomerInfoItem customerInfoItem) => PostAsync<CustomerInfoItem>(Url("CustomerInfo", nameof(InsertCustomerIntoItem)), customerInfoItem);

        public Task DeleteCustomerInfoItem(int id, int languageId) => DeleteAsync(Url("CustomerInfo", nameof(DeleteCustomerInfoItem), new { id, languageId }));

        public Task<List<Customer>> GetCustomersBySystemID() => GetAsync<List<Customer>>(Url("Customers", nameof(GetCustomersBySystemID)));

        public Task<List<Customer>> GetCustomersByNameOrEmail(string nameOrEmail) => GetAsync<List<Customer>>(Url("Customers", nameof(GetCustomersByNameOrEmail), new { nameOrEmail }));

        public Task<PagedListWrapper<DefaultCustomerDto>> GetCustomersByCountry(byte countryID, BaseQueryStringParameters queryStringParameters) => GetAsync<PagedListWrapper<DefaultCustomerDto>>(Url("Customers", nameof(GetCustomersByCountry), new { countryID, queryStringParameters.PageNumber, queryStringParameters.PageSize }));

        public Task<int> GetAnonymousCustomersCountBySystemID() => GetAsync<int>(Url("Customers", nameof(GetAnonymousCustomersCountBySystemID)));

        /// <summary>
        /// The filters go as the body, the country and the page in the query.
        /// </summary>
        public Task<PagedListWrapper<DefaultCustomerDto>> GetCustomersByCampaignFilters(List<CampaignFilter> campaignFilters, byte countryID, BaseQueryStringParameters baseQueryStringParameters) => PostAsync<PagedListWrapper<DefaultCustomerDto>>(Url("Customers", nameof(GetCustomersByCampaignFilters), new { countryID, baseQueryStringParameters.PageNumber, baseQueryStringParameters.PageSize }), campaignFilters);

        public Task<byte[]> ExportCustomerExcel(List<CampaignFilter> lastUsedCampaignFilters, byte countryID) => PostAsync<byte[]>(Url("Customers", nameof(ExportCustomerExcel), new { countryID }), lastUsedCampaignFilters);

        public Task AddPointsToCustomers(AddPointsToCustomersDto addPointsToCustomersDto) => PostAsync(Url("Customers", nameof(AddPointsToCustomers)), addPointsToCustomersDto);

        public Task<Branch> GetBranchByProviderLocationId(int providerLocationId) => GetAsync<Branch>(Url("Branches", nameof(GetBranchByProviderLocationId), new { providerLocationId }));

        public Task<List<Branch>> BranchNamesByCountry(byte selectedCountryID) => GetAsync<List<Branch>>(Url("Branches", nameof(BranchNamesByCountry), new { selectedCountryID }));

        public Task<List<BranchOpeningTimeDto>> GetBranchesOpeningsTime() => GetAsync<List<BranchOpeningTimeDto>>(Url("Branches", nameof(GetBranchesOpeningsTime)));

        public Task<BranchOpeningTimeDto> GetBrancheOpeningsTimeByBranchId(int branchId) => GetAsync<BranchOpeningTimeDto>(Url("Branches", nameof(GetBrancheOpeningsTimeByBranchId), new { branchId }));

        public Task UpdateBranchOpeningTime(BranchOpeningTimeDto dto) => PostAsync(Url("Branches", nameof(UpdateBranchOpeningTime)), dto);

        public Task<string> GetDecodedBranch(string ourText) => GetAsync<string>(Url("Branches", nameof(GetDecodedBranch), new { ourText }));

        public Task<List<BranchLink>> BranchLinksByBranch(int selectedBranchID) => GetAsync<List<BranchLink>>(Url("BranchLinks", nameof(BranchLinksByBranch), new { selectedBranchID }));

        public Task<BranchLink> GetBranchLink(int id) => GetAsync<BranchLink>(Url("BranchLinks", nameof(GetBranchLink), new { id }));

        public Task<BranchLink> PostBranchLink(BranchLink branchLink) => PostAsync<BranchLink>(Url("BranchLinks", nameof(PostBranchLink)), branchLink);

        public Task<BranchLink> UpdateBranchLink(BranchLink branchLink) => PostAsync<BranchLink>(Url("BranchLinks", nameof(UpdateBranchLink)), branchLink);

        public Task DeleteBranchLink(int id) => DeleteAsync(Url("BranchLinks", nameof(DeleteBranchLink), new { id }));

        public Task<List<SettingsDto>> GetSettingListBySystemId() => GetAsync<List<SettingsDto>>(Url("Settings", nameof(GetSettingListBySystemId)));

        public Task<SettingsDto> GetSettingBySettingId(int settingId) => GetAsync<SettingsDto>(Url("Settings", nameof(GetSettingBySettingId), new { settingId }));

        public Task UpdateSettingAsync(Setting setting) => PostAsync(Url("Settings", nameof(UpdateSettingAsync)), setting);

        public Task<bool> CreateUpdateSetting(Setting setting) => PostAsync<bool>(Url("Settings", nameof(CreateUpdateSetting)), setting);

        public Task<List<DeliverySettingsDto>> GetDeliverySettings(int branchId) => GetAsync<List<DeliverySettingsDto>>(Url("Delivery", nameof(GetDeliverySettings), new { branchId }));

        public Task<DeliverySettingsDto> GetDeliverySettingById(int branchId, int branchMenuId) => GetAsync<DeliverySettingsDto>(Url("Delivery", nameof(GetDeliverySettingById), new { branchId, branchMenuId }));

        public Task<BranchMenu> UpdateDeliverySettings(DeliverySettingsDto deliverySettingsDto) => PostAsync<BranchMenu>(Url("Delivery", nameof(UpdateDeliverySettings)), deliverySettingsDto);

        public Task<List<MDeliveryRadiusPricing>> GetDeliveryPricesByBranchMenu(int branchId) => GetAsync<List<MDeliveryRadiusPricing>>(Url("Delivery", nameof(GetDeliveryPricesByBranchMenu), new { branchId }));

        public Task<MDeliveryRadiusPricing> GetDeliveryPricingById(int id) => GetAsync<MDeliveryRadiusPricing>(Url("Delivery", nameof(GetDeliveryPricingById), new { id }));

        public Task<MDeliveryRadiusPricing> UpdateDeliveryPrice(MDeliveryRadiusPricing mDelivery) => PostAsync<MDeliveryRadiusPricing>(Url("Delivery", nameof(UpdateDeliveryPrice)), mDelivery);

        public Task<bool> NewDeliveryPrice(MDeliveryRadiusPricing mDelivery) => PostAsync<bool>(Url("Delivery", nameof(NewDeliveryPrice)), mDelivery);

        public Task DeleteDeliveryRadiusPrice(int id) => DeleteAsync(Url("Delivery", nameof(DeleteDeliveryRadiusPrice), new { id }));

        public Task<int> GetDeliveryMenuIdByBranchID(int branchID) => GetAsync<int>(Url("Delivery", nameof(GetDeliveryMenuIdByBranchID), new { branchID }));

        public Task<int> GetDeliveryBranchMenuIdByBranchID(int branchID) => GetAsync<int>(Url("Delivery", nameof(GetDeliveryBranchMenuIdByBranchID), new { branchID }));

        /// <summary>
        /// The credentials go in the body, never in the address.
        /// </summary>
        public Task<Tuple<AuthResult, AuthResponse>> AuthenticateBackOfficeUser(string username, string password) => PostAsync<Tuple<AuthResult, AuthResponse>>(Url("Users", nameof(AuthenticateBackOfficeUser)), new { username, password });

        public Task<List<RetentionScheme>> GetRetentionSchemeList() => GetAsync<List<RetentionScheme>>(Url("Retention", nameof(GetRetentionSchemeList)));

        public Task<AddEditRetentionDto> GetRetentionSchemeById(int id) => GetAsync<AddEditRetentionDto>(Url("Retention", nameof(GetRetentionSchemeById), new { id }));

        public Task<bool> SaveRetentionScheme(AddEditRetentionDto entity) => PostAsync<bool>(Url("Retention", nameof(SaveRetentionScheme)), entity);

        public Task<bool> UpdateRetentionScheme(AddEditRetentionDto entity) => PostAsync<bool>(Url("Retention", nameof(UpdateRetentionScheme)), entity);

        public Task<bool> RetentionSchemeNameExistsCheck(string RetentionName) => GetAsync<bool>(Url("Retention", nameof(RetentionSchemeNameExistsCheck), new { RetentionName }));

        public Task<bool> RetentionSchemeNameExistsCheck(string RetentionName, int RetentionSchemeId) => GetAsync<bool>(Url("Retention", nameof(RetentionSchemeNameExistsCheck), new { RetentionName, RetentionSchemeId }));

        public Task<bool> CheckRetentionSchemeDays(int RetentionDays) => GetAsync<bool>(Url("Retention", nameof(CheckRetentionSchemeDays), new { RetentionDays }));

        public Task<bool> CheckRetentionSchemeDays(int RetentionDays, int RetentionSchemeId) => GetAsync<bool>(Url("Retention", nameof(CheckRetentionSchemeDays), new { RetentionDays, RetentionSchemeId }));

        public Task<bool> DeleteRetentionSchemeById(int id) => DeleteAsync<bool>(Url("Retention", nameof(DeleteRetentionSchemeById), new { id }));

        public Task<List<VouchersListDto>> GetVoucherListBySystemID() => GetAsync<List<VouchersListDto>>(Url("Vouchers", nameof(GetVoucherListBySystemID)));

        public Task<AddEditVoucherDto> GetVoucherMgmntByID(int voucherID) => GetAsync<AddEditVoucherDto>(Url("Vouchers", nameof(GetVoucherMgmntByID), new { voucherID }));

        public Task<VoucherDetailsDto> GetVoucherDetails(int voucherID) => GetAsync<VoucherDetailsDto>(Url("Vouchers", nameof(GetVoucherDetails), new { voucherID }));

        public Task<bool> SaveVoucher(AddEditVoucherDto dto) => PostAsync<bool>(Url("Vouchers", nameof(SaveVoucher)), dto);

        public Task<bool> UpdateVoucherScheme(AddEditVoucherDto entity) => PostAsync<bool>(Url("Vouchers", nameof(UpdateVoucherScheme)), entity);

        public Task<bool> DeleteVoucherById(int id) => DeleteAsync<bool>(Url("Vouchers", nameof(DeleteVoucherById), new { id }));

        public Task<List<MessageTemplates>> GetMessageTemplatesList() => GetAsync<List<MessageTemplates>>(Url("MessageTemplates", nameof(GetMessageTemplatesList)));

        public Task<AddEditMessageTemplateDto> InitAddEditMessageTemplatePage(int countryID, int languageID, int messageTemplateType) => GetAsync<AddEditMessageTemplateDto>(Url("MessageTemplates", nameof(InitAddEditMessageTemplatePage), new { countryID, languageID, messageTemplateType }));

        public Task<AddEditMessageTemplateDto> InitAddEditMessageTemplatePage() => GetAsync<AddEditMessageTemplateDto>(Url("MessageTemplates", nameof(InitAddEditMessageTemplatePage)));

        public Task<KeyValuePair<bool, string>> AddMessageTemplate(MessageTemplates entity) => PostAsync<KeyValuePair<bool, string>>(Url("MessageTemplates", nameof(AddMessageTemplate)), entity);

        public Task<KeyValuePair<bool, string>> EditMessageTemplate(MessageTemplates entity) => PostAsync<KeyValuePair<bool, string>>(Url("MessageTemplates", nameof(EditMessageTemplate)), entity);

        public Task<KeyValuePair<bool, string>> DeleteMessageTemplate(int countryID, int languageID, int messageTypeID) => DeleteAsync<KeyValuePair<bool, string>>(Url("MessageTemplates", nameof(DeleteMessageTemplate), new { countryID, languageID, messageTypeID }));

        /// <summary>
        /// The file name and bytes go as the body ({"Key": name, "Value": base64}), the guid in
        /// the query.
        /// </summary>
        public Task<KeyValuePair<bool, string>> UploadDirectImage(KeyValuePair<string, byte[]> dto, Guid guid) => PostAsync<KeyValuePair<bool, string>>(Url("Images", nameof(UploadDirectImage), new { guid }), dto);

        public Task<FeedbackTypes> GetFeedbackTypeByID(int TypeID) => GetAsync<FeedbackTypes>(Url("Feedback", nameof(GetFeedbackTypeByID), new { TypeID }));

        public Task<bool> AddNewFeedbackType(FeedbackTypes feedbackTypes) => PostAsync<bool>(Url("Feedback", nameof(AddNewFeedbackType)), feedbackTypes);

        public Task<FeedbackTypes> UpdateFeedbackType(FeedbackTypes feedbackTypes) => PostAsync<FeedbackTypes>(Url("Feedback", nameof(UpdateFeedbackType)), feedbackTypes);

        public Task<bool> DeleteFeedbackType(int TypeID, int ModifiedBy) => DeleteAsync<bool>(Url("Feedback", nameof(DeleteFeedbackType), new { TypeID, ModifiedBy }));

        public Task<bool> OrderFeedbackTypeCheck(int OrderFBTypeID) => GetAsync<bool>(Url("Feedback", nameof(OrderFeedbackTypeCheck), new { OrderFBTypeID }));

        public Task<bool> DeleteOrderFeedbackQuestion(int QuestionairreID, int ModifiedBy) => DeleteAsync<bool>(Url("Feedback", nameof(DeleteOrderFeedbackQuestion), new { QuestionairreID, ModifiedBy }));

        public Task<CustomerFeedbackDto> GetCustomerFeedbackByID(int FeedbackID) => GetAsync<CustomerFeedbackDto>(Url("Feedback", nameof(GetCustomerFeedbackByID), new { FeedbackID }));

        public Task<bool> UpdateCustomerFeedback(CustomerFeedbackDto feedback) => PostAsync<bool>(Url("Feedback", nameof(UpdateCustomerFeedback)), feedback);

        /// <summary>
        /// The filter's fields are the query values.
        /// </summary>
        public Task<List<CustomerFeedbackDto>> GetCustomersFeedback(FeedbackFilterDto feedbackFilter) => GetAsync<List<CustomerFeedbackDto>>(Url("Feedback", nameof(GetCustomersFeedback), feedbackFilter));

        public Task<List<GiftCardListDto>> GetGiftCards(DateTime? fromDate, DateTime? endDate, bool anyDate) => GetAsync<List<GiftCardListDto>>(Url("GiftCards", nameof(GetGiftCards), new { fromDate, endDate, anyDate }));

        public Task<GiftCard> GetGiftCardDetails(int giftCardID) => GetAsync<GiftCard>(Url("GiftCards", nameof(GetGiftCardDetails), new { giftCardID }));

        public Task<List<ReferaFriendScheme>> GetReferFriendSchemeBySystem() => GetAsync<List<ReferaFriendScheme>>(Url("ReferFriend", nameof(GetReferFriendSchemeBySystem)));

        public Task<ReferaFriendScheme> GetReferaFriendSchemeByID(int schemeID) => GetAsync<ReferaFriendScheme>(Url("ReferFriend", nameof(GetReferaFriendSchemeByID), new { schemeID }));

        public Task<ReferaFriendScheme> SaveReferScheme(ReferaFriendScheme scheme) => PostAsync<ReferaFriendScheme>(Url("ReferFriend", nameof(SaveReferScheme)), scheme);

        public Task EditReferScheme(ReferaFriendScheme scheme) => PostAsync(Url("ReferFriend", nameof(EditReferScheme)), scheme);

        public Task DeleteReferScheme(int id) => DeleteAsync(Url("ReferFriend", nameof(DeleteReferScheme), new { id }));

        public Task<List<LoyaltyScheme>> GetLoyaltySchemes() => GetAsync<List<LoyaltyScheme>>(Url("Loyalty", nameof(GetLoyaltySchemes)));

        public Task<LoyaltyScheme> GetLoyaltySchemeById(int id) => GetAsync<LoyaltyScheme>(Url("Loyalty", nameof(GetLoyaltySchemeById), new { id }));

        public Task<LoyaltyScheme> InsertNewLoyaltySceme(LoyaltyScheme scheme) => PostAsync<LoyaltyScheme>(Url("Loyalty", nameof(InsertNewLoyaltySceme)), scheme);

        public Task<LoyaltyScheme> UpdateLoyaltyScheme(LoyaltyScheme scheme) => PostAsync<LoyaltyScheme>(Url("Loyalty", nameof(UpdateLoyaltyScheme)), scheme);

        public Task<bool> ArchiveLoyaltyScheme(int id) => PostAsync<bool>(Url("Loyalty", nameof(ArchiveLoyaltyScheme), new { id }), null);

        public Task<List<PosSystemDto>> GetPosSystems() => GetAsync<List<PosSystemDto>>(Url("Systems", nameof(GetPosSystems)));

        public Task<PosSystem> GetSystemDataByID() => GetAsync<PosSystem>(Url("Systems", nameof(GetSystemDataByID)));

        public Task<PosSystem> UpdateSystemData(PosSystem posSystem) => PostAsync<PosSystem>(Url("Systems", nameof(UpdateSystemData)), posSystem);

        public Task<List<PaymentGatewayAccount>> GetPaymentGatewayAccountListBySystemID() => GetAsync<List<PaymentGatewayAccount>>(Url("PaymentGateways", nameof(GetPaymentGatewayAccountListBySystemID)));

        public Task<PaymentGatewayAccount> GetPaymentGatewayAccountByID(int paymentGatewayAccountID) => GetAsync<PaymentGatewayAccount>(Url("PaymentGateways", nameof(GetPaymentGatewayAccountByID), new { paymentGatewayAccountID }));

        public Task<KeyValuePair<bool, string>> InsertPaymentGatewayAccount(PaymentGatewayAccount entity) => PostAsync<KeyValuePair<bool, string>>(Url("PaymentGateways", nameof(InsertPaymentGatewayAccount)), entity);

        public Task<KeyValuePair<bool, string>> UpdatePaymentGatewayAccount(PaymentGatewayAccount entity) => PostAsync<KeyValuePair<bool, string>>(Url("PaymentGateways", nameof(UpdatePaymentGatewayAccount)), entity);

        public Task<KeyValuePair<bool, string>> ArchivePaymentGatewayAccount(int paymentGatewayAccountID) => PostAsync<KeyValuePair<bool, string>>(Url("PaymentGateways", nameof(ArchivePaymentGatewayAccount), new { paymentGatewayAccountID }), null);

        public Task<CheckoutUrlDto> CreateCheckoutUrlForTest(PaymentGatewayAccount account) => PostAsync<CheckoutUrlDto>(Url("PaymentGateways", nameof(CreateCheckoutUrlForTest)), account);

        public Task<List<IntegrationData>> GetIntegrationDataBySystemID() => GetAsync<List<IntegrationData>>(Url("Integration", nameof(GetIntegrationDataBySystemID)));

        public Task<int> AddNewIntegrationData(IntegrationData data) => PostAsync<int>(Url("Integration", nameof(AddNewIntegrationData)), data);

        public Task<IntegrationData> UpdateIntegrationData(IntegrationData data) => PostAsync<IntegrationData>(Url("Integration", nameof(UpdateIntegrationData)), data);

        public Task<List<UnitDataItem>> GetAirShipUnits() => GetAsync<List<UnitDataItem>>(Url("Integration", nameof(GetAirShipUnits)));

        public Task<bool> AddEditBranchUnitLinking(List<IntegrationBranchUnitLinking> unitLinking) => PostAsync<bool>(Url("Integration", nameof(AddEditBranchUnitLinking)), unitLinking);

        /// <summary>
        /// The branch ids go as the body.
        /// </summary>
        public Task<List<QuavoBex.Core.Models.Messaging.EmailAccount>> GetEmailAccountsBySystemID(List<int> branchIDs) => PostAsync<List<QuavoBex.Core.Models.Messaging.EmailAccount>>(Url("EmailAccounts", nameof(GetEmailAccountsBySystemID)), branchIDs);

        public Task<QuavoBex.Core.Models.Messaging.EmailAccount> GetEmailAccountsByBranchIDAndSystemID(int accountID) => GetAsync<QuavoBex.Core.Models.Messaging.EmailAccount>(Url("EmailAccounts", nameof(GetEmailAccountsByBranchIDAndSystemID), new { accountID }));

        public Task<bool> AddNewEmailAccount(QuavoBex.Core.Models.Messaging.EmailAccount emailAccount) => PostAsync<bool>(Url("EmailAccounts", nameof(AddNewEmailAccount)), emailAccount);

        public Task<bool> UpdateEmailAccount(QuavoBex.Core.Models.Messaging.EmailAccount emailAccount) => PostAsync<bool>(Url("EmailAccounts", nameof(UpdateEmailAccount)), emailAccount);

        public Task<bool> ArchiveEmailAccount(int accountID) => PostAsync<bool>(Url("EmailAccounts", nameof(ArchiveEmailAccount), new { accountID }), null);

        public Task<bool> EmailAccountIsExist(int? branchID) => GetAsync<bool>(Url("EmailAccounts", nameof(EmailAccountIsExist), new { branchID }));

        public Task<Tuple<bool, string>> SendTestEmail(TestingEmailSmsMessagingDto testDto) => PostAsync<Tuple<bool, string>>(Url("EmailAccounts", nameof(SendTestEmail)), testDto);

        /// <summary>
        /// The branch ids go as the body.
        /// </summary>
        public Task<List<QuavoBex.Core.Models.Messaging.SmsAccount>> GetSmsAccountsBySystemID(List<int> branchIDs) => PostAsync<List<QuavoBex.Core.Models.Messaging.SmsAccount>>(Url("SmsAccounts", nameof(GetSmsAccountsBySystemID)), branchIDs);

        public Task<QuavoBex.Core.Models.Messaging.SmsAccount> GetSmsAccountsByBranchIDAndSystemID(int accountID) => GetAsync<QuavoBex.Core.Models.Messaging.SmsAccount>(Url("SmsAccounts", nameof(GetSmsAccountsByBranchIDAndSystemID), new { accountID }));

        public Task<bool> AddNewSmsAccount(QuavoBex.Core.Models.Messaging.SmsAccount smsAccount) => PostAsync<bool>(Url("SmsAccounts", nameof(AddNewSmsAccount)), smsAccount);

        public Task<bool> UpdateSmsAccount(QuavoBex.Core.Models.Messaging.SmsAccount smsAccount) => PostAsync<bool>(Url("SmsAccounts", nameof(UpdateSmsAccount)), smsAccount);

        public Task<bool> ArchiveSmsAccount(int accountID) => PostAsync<bool>(Url("SmsAccounts", nameof(ArchiveSmsAccount), new { accountID }), null);

        public Task<bool> SmsAccountIsExist(int? branchID) => GetAsync<bool>(Url("SmsAccounts", nameof(SmsAccountIsExist), new { branchID }));

        public Task<Tuple<bool, string>> SendTestSms(TestingEmailSmsMessagingDto testDto) => PostAsync<Tuple<bool, string>>(Url("SmsAccounts", nameof(SendTestSms)), testDto);

        public Task<List<PromotionalProductsDto>> GetPromotionalProductsBySystemID() => GetAsync<List<PromotionalProductsDto>>(Url("PromotionalProducts", nameof(GetPromotionalProductsBySystemID)));

        /// <summary>
        /// The search's fields are the query values.
        /// </summary>
        public Task<List<CustomeTuple<int, string>>> GetProductsNameAndVariantID(PromotionalProductsSearchDto searchDto) => GetAsync<List<CustomeTuple<int, string>>>(Url("PromotionalProducts", nameof(GetProductsNameAndVariantID), searchDto));

        public Task<PromotionalProducts> GetPromotionalProductByID(int promotionalProductID) => GetAsync<PromotionalProducts>(Url("PromotionalProducts", nameof(GetPromotionalProductByID), new { promotionalProductID }));

        public Task<PromotionalProducts> SavePromotionalProducts(PromotionalProducts promotionalProducts) => PostAsync<PromotionalProducts>(Url("PromotionalProducts", nameof(SavePromotionalProducts)), promotionalProducts);

        public Task<PromotionalProducts> EditPromotionalProducts(PromotionalProducts promotionalProducts) => PostAsync<PromotionalProducts>(Url("PromotionalProducts", nameof(EditPromotionalProducts)), promotionalProducts);

        public Task DeletePromotionalProducts(int promotionalProductID) => DeleteAsync(Url("PromotionalProducts", nameof(DeletePromotionalProducts), new { promotionalProductID }));

        public Task<List<Product>> GetSystemProducts() => GetAsync<List<Product>>(Url("Menus", nameof(GetSystemProducts)));

        public Task<Guid> GetSyncMenuUID() => GetAsync<Guid>(Url("Menus", nameof(GetSyncMenuUID)));

        public Task<MenuCategory> GetMenuCategory(int menuCategoryId) => GetAsync<MenuCategory>(Url("Menus", nameof(GetMenuCategory), new { menuCategoryId }));

        public Task<List<MenuCategory>> GetSiblingsMenuCategories(int menuId, int parameter) => GetAsync<List<MenuCategory>>(Url("Menus", nameof(GetSiblingsMenuCategories), new { menuId, parameter }));

        /// <summary>
        /// The category types go as the body.
        /// </summary>
        public Task<List<MenuCategory>> GetMenuCategoriesByType(int menuId, MenuCategoryType[] menuCategoryTypes) => PostAsync<List<MenuCategory>>(Url("Menus", nameof(GetMenuCategoriesByType), new { menuId }), menuCategoryTypes);

        public Task<MenuCategory> GetSuperParentMenuCategory(int catId, int menuId) => GetAsync<MenuCategory>(Url("Menus", nameof(GetSuperParentMenuCategory), new { catId, menuId }));

        public Task<List<MenuCategory>> GetSuperMenuCategories(int providerLocationId, int menuId, bool? isHalfPrice) => GetAsync<List<MenuCategory>>(Url("Menus", nameof(GetSuperMenuCategories), new { providerLocationId, menuId, isHalfPrice }));

        public Task<SalesChannel> GetSalesChannelByTypeAndCountry(SalesChannelType salesChannelType, int countryID) => GetAsync<SalesChannel>(Url("SalesChannels", nameof(GetSalesChannelByTypeAndCountry), new { salesChannelType, countryID }));

        public Task<List<BagUIModel>> CurrentTableOrders(int providerLocationID, int tableNumber) => GetAsync<List<BagUIModel>>(OrdersUrl(nameof(CurrentTableOrders), new { providerLocationID, tableNumber }));

        public Task<Core.Models.OrderModels.TableState> CurrentTableState(Guid sessionUID) => GetAsync<Core.Models.OrderModels.TableState>(OrdersUrl(nameof(CurrentTableState), new { sessionUID }));

        public Task<Core.Models.OrderModels.Order> GetOrder(int orderId) => GetAsync<Core.Models.OrderModels.Order>(OrdersUrl(nameof(GetOrder), new { orderId }));

        public Task<Core.Models.OrderModels.Order> AddOrderItems(BagUIModel bagUIModel) => PostAsync<Core.Models.OrderModels.Order>(OrdersUrl(nameof(AddOrderItems)), bagUIModel);
    }
}
