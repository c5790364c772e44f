/*
 * Declares the asynchronous data contract the web client uses for back-office configuration,
 * extending IConfigurationDataService so an implementation must also supply all of that
 * interface's members. Every member returns a Task, so callers await each call; the interface
 * holds no state and sets no call order. Members cover Instagram linking, menus and branches,
 * table orders, campaigns and customers, retention, voucher, loyalty and referral schemes, message
 * templates, feedback, gift cards, payment gateways, email and SMS accounts, integrations and
 * promotional products. Several methods whose names mention a system ID take no such argument, so
 * any system scoping comes from the implementation rather than the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.Instagram;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public interface IWebConfigurationDataService : IConfigurationDataService
    {
        /// <summary>
        /// Takes a code and a redirect URL as plain strings and yields InstagramAccountDetails, the
        /// same type GetInstagramAccountDetails returns and PostInstagramAccountDetails sends.
        /// </summary>
        Task<InstagramAccountDetails> GetInstagramAccessToken(string code, string redirectUrl);
        Task<InstagramAccountDetails> GetInstagramAccountDetails();
        Task<List<Product>> GetSystemProducts();
        Task<List<InstagramPostProductDto>> GetInstagramPostProducts();
        Task SaveInstagramPostProductBulk(IEnumerable<InstagramPostProduct> instagramPostProducts);
        Task<Campaign> PostCampaign(Campaign campaign);
        Task<InstagramMediaResponse> GetInstagramMediaResponse(string url);
        /// <summary>
        /// Orders are looked up by provider location and table number, while CurrentTableState keys
        /// on a session Guid, so a caller needs both identifiers to read a table's orders and its
        /// state.
        /// </summary>
        Task<List<BagUIModel>> CurrentTableOrders(int providerLocationID, int tableNumber);

        Task<List<FaqDto>> GetFaqList();

        Task<List<MenuCategory>> GetSiblingsMenuCategories(int menuId, int parameter);

        /// <summary>
        /// Unlike the other Delete methods here, which return a bare Task, a bool or a bool-string
        /// pair, this one yields a list of FaqDto.
        /// </summary>
        Task<List<FaqDto>> DeleteFaqItem(int id);

        Task<MenuCategory> GetMenuCategory(int menuCategoryId);

        /// <summary>
        /// Takes an array of MenuCategoryType values, so one call can request categories of several
        /// types for the same menu.
        /// </summary>
        Task<List<MenuCategory>> GetMenuCategoriesByType(int menuId, MenuCategoryType[] menuCategoryTypes);

        Task<Branch> GetBranchByProviderLocationId(int providerLocationId);

        Task<MenuCategory> GetSuperParentMenuCategory(int catId, int menuId);

        Task<TableState> CurrentTableState(Guid sessionUID);
        Task<Order> AddOrderItems(BagUIModel bagUIModel);
        Task<Order> GetOrder(int orderId);
        Task<InstagramAccountDetails> PostInstagramAccountDetails(InstagramAccountDetails instagramAccountDetails);
        Task<SalesChannel> GetSalesChannelByTypeAndCountry(SalesChannelType salesChannelType, int countryID);
        /// <summary>
        /// isHalfPrice is a nullable bool, so callers can pass true, false or null; what null
        /// selects is left to the implementation.
        /// </summary>
        Task<List<MenuCategory>> GetSuperMenuCategories(int providerLocationId, int menuId, bool? isHalfPrice);
        Task<NotificationRequestResponse> SendNotification(NotificationDto notificationDto);
        /// <summary>
        /// Needs a language ID as well as the item ID, unlike GetCustomerIntoItem, which takes the
        /// item ID alone.
        /// </summary>
        Task DeleteCustomerInfoItem(int id, int languageId);
        Task<FaqDto> GetFaqItemByFaqId(int id);
        Task<List<BranchLink>> BranchLinksByBranch(int selectedBranchID);

        /// <summary>
        /// countryID is a byte here and in GetCustomersByCampaignFilters, BranchNamesByCountry and
        /// ExportCustomerExcel, while the sales-channel and message-template methods take int, so
        /// only IDs 0 to 255 fit; an unchecked cast of 300 yields 44.
        /// </summary>
        Task<PagedListWrapper<DefaultCustomerDto>> GetCustomersByCountry(byte countryID,
            BaseQueryStringParameters queryStringParameters);

        Task<int> GetAnonymousCustomersCountBySystemID();

        Task<FaqDto> UpdateFaqItem(FaqDto faqItem);
        Task<CustomerInfoItem> GetCustomerIntoItem(int customerInfoItemId);
        Task DeleteBranchLink(int id);
        Task<Campaign> UpdateCampaign(Campaign campaign);
        Task<BranchLink> GetBranchLink(int id);
        Task<List<Campaign>> Campaigns();

        Task DeleteCampaign(int id);
        Task<BranchLink> UpdateBranchLink(BranchLink branchLink);
        Task<Campaign> GetCampaign(int id);
        Task<List<DefaultCustomerDto>> GetCampaignCustomer(int id);
        Task<InstagramUser> GetIntagramUser(string url);

        /// <summary>
        /// Paged through BaseQueryStringParameters and wrapped in PagedListWrapper like
        /// GetCustomersByCountry; ExportCustomerExcel takes the same filter list and country but no
        /// paging parameters and returns a byte array.
        /// </summary>
        Task<PagedListWrapper<DefaultCustomerDto>> GetCustomersByCampaignFilters(
            List<CampaignFilter> campaignFilters, byte countryID,
            BaseQueryStringParameters baseQueryStringParameters);

        Task<BranchLink> PostBranchLink(BranchLink branchLink);

        Task<List<Branch>> BranchNamesByCountry(byte selectedCountryID);
        Task AddPointsToCustomers(AddPointsToCustomersDto addPointsToCustomersDto);
        Task<byte[]> ExportCustomerExcel(List<CampaignFilter> lastUsedCampaignFilters, byte countryID);
        Task<CustomerInfoItem> UpdateCustomerIntoItem(CustomerInfoItem customerInfoItem);
        Task<CustomerInfoItem> InsertCustomerIntoItem(CustomerInfoItem customerInfoItem);
        Task DeleteInstagramAccountDetails(int systemID);
        Task RemoveProductFromInstagramPost(string id, int productID);
        Task<List<SettingsDto>> GetSettingListBySystemId();
        Task<SettingsDto> GetSettingBySettingId(int settingId);
        Task UpdateSettingAsync(Setting setting);
        Task<List<BranchOpeningTimeDto>> GetBranchesOpeningsTime();
        Task<BranchOpeningTimeDto> GetBrancheOpeningsTimeByBranchId(int branchId);
        Task UpdateBranchOpeningTime(BranchOpeningTimeDto dto);
        Task<List<DeliverySettingsDto>> GetDeliverySettings(int branchId);
        Task<DeliverySettingsDto> GetDeliverySettingById(int branchId, int branchMenuId);
        /// <summary>
        /// Takes a DeliverySettingsDto but returns a BranchMenu, a different type from the one
        /// passed in.
        /// </summary>
        Task<BranchMenu> UpdateDeliverySettings(DeliverySettingsDto deliverySettingsDto);

        Task<List<MDeliveryRadiusPricing>> GetDeliveryPricesByBranchMenu(int branchId);
        Task<MDeliveryRadiusPricing> GetDeliveryPricingById(int id);
        Task<MDeliveryRadiusPricing> UpdateDeliveryPrice(MDeliveryRadiusPricing mDelivery);
        /// <summary>
        /// Returns only a bool, while UpdateDeliveryPrice returns the MDeliveryRadiusPricing
        /// entity.
        /// </summary>
        Task<bool> NewDeliveryPrice(MDeliveryRadiusPricing mDelivery);
        Task DeleteDeliveryRadiusPrice(int id);
        Task<string> GetDecodedBranch(string ourText);

        /// <summary>
        /// The result pairs an AuthResult in Item1 with an AuthResponse in Item2; the credentials
        /// travel as plain string arguments.
        /// </summary>
        Task<Tuple<AuthResult, AuthResponse>>
            AuthenticateBackOfficeUser(string username, string password);

        Task<bool> SaveRetentionScheme(AddEditRetentionDto entity);
        Task<bool> UpdateRetentionScheme(AddEditRetentionDto entity);
        /// <summary>
        /// This check and CheckRetentionSchemeDays each have an overload that differs only by an
        /// extra RetentionSchemeId argument.
        /// </summary>
        Task<bool> RetentionSchemeNameExistsCheck(string RetentionName);
        Task<bool> RetentionSchemeNameExistsCheck(string RetentionName, int RetentionSchemeId);

        Task<bool> CheckRetentionSchemeDays(int RetentionDays);
        Task<bool> CheckRetentionSchemeDays(int RetentionDays, int RetentionSchemeId);
        Task<List<RetentionScheme>> GetRetentionSchemeList();
        Task<AddEditRetentionDto> GetRetentionSchemeById(int id);
        Task<bool> DeleteRetentionSchemeById(int id);
        Task<List<VouchersListDto>> GetVoucherListBySystemID();
        Task<bool> SaveVoucher(AddEditVoucherDto dto);
        Task<AddEditVoucherDto> GetVoucherMgmntByID(int voucherID);
        Task<bool> UpdateVoucherScheme(AddEditVoucherDto entity);
        Task<bool> DeleteVoucherById(int id);
        Task<List<Customer>> GetCustomersBySystemID();
        Task<List<Customer>> GetCustomersByNameOrEmail(string nameOrEmail);
        Task<List<MessageTemplates>> GetMessageTemplatesList();
        /// <summary>
        /// The three ints match the country, language and message type arguments of
        /// DeleteMessageTemplate; the parameterless overload below takes none of them.
        /// </summary>
        Task<AddEditMessageTemplateDto> InitAddEditMessageTemplatePage(int countryID, int languageID, int messageTemplateType);
        Task<AddEditMessageTemplateDto> InitAddEditMessageTemplatePage();
        /// <summary>
        /// Add, edit and delete yield a KeyValuePair of bool and string, the same shape as
        /// UploadDirectImage and the payment-gateway insert, update and archive calls, while
        /// SendTestEmail and SendTestSms use Tuple&lt;bool, string&gt;.
        /// </summary>
        Task<KeyValuePair<bool,string>> AddMessageTemplate(MessageTemplates entity);
        Task<KeyValuePair<bool,string>> EditMessageTemplate(MessageTemplates entity);
        Task<KeyValuePair<bool,string>> DeleteMessageTemplate(int countryID, int languageID, int messageTypeID);
        /// <summary>
        /// The image arrives as a byte array paired with a string key, plus a separate Guid.
        /// </summary>
        Task<KeyValuePair<bool,string>> UploadDirectImage(KeyValuePair<string, byte[]> dto, Guid guid);
        Task<Guid> GetSyncMenuUID();
        Task<bool> CreateUpdateSetting(Setting setting);
        Task<FeedbackTypes> GetFeedbackTypeByID(int TypeID);
        Task<bool> AddNewFeedbackType(FeedbackTypes feedbackTypes);
        Task<FeedbackTypes> UpdateFeedbackType(FeedbackTypes feedbackTypes);
        /// <summary>
        /// The caller supplies ModifiedBy explicitly, as with DeleteOrderFeedbackQuestion.
        /// </summary>
        Task<bool> DeleteFeedbackType(int TypeID, int ModifiedBy);
        Task<CustomerFeedbackDto> GetCustomerFeedbackByID(int FeedbackID);
        Task<bool> UpdateCustomerFeedback(CustomerFeedbackDto feedback);
        Task<List<CustomerFeedbackDto>> GetCustomersFeedback(FeedbackFilterDto feedbackFilter);
        Task<bool> OrderFeedbackTypeCheck(int OrderFBTypeID);
        Task<bool> DeleteOrderFeedbackQuestion(int QuestionairreID, int ModifiedBy);
        /// <summary>
        /// Both date bounds are nullable and an anyDate flag travels with them; how a null bound
        /// combines with the flag is decided by the implementation.
        /// </summary>
        Task<List<GiftCardListDto>> GetGiftCards(DateTime? fromDate, DateTime? endDate, bool anyDate);
        Task<GiftCard> GetGiftCardDetails(int giftCardID);
        Task<VoucherDetailsDto> GetVoucherDetails(int voucherID);
        Task<List<ReferaFriendScheme>> GetReferFriendSchemeBySystem();
        Task<ReferaFriendScheme> SaveReferScheme(ReferaFriendScheme scheme);
        Task EditReferScheme(ReferaFriendScheme scheme);
        Task DeleteReferScheme(int id);
        Task<ReferaFriendScheme> GetReferaFriendSchemeByID(int schemeID);
        Task<bool> ArchiveLoyaltyScheme(int id);
        Task<LoyaltyScheme> UpdateLoyaltyScheme(LoyaltyScheme scheme);
        Task<LoyaltyScheme> InsertNewLoyaltySceme(LoyaltyScheme scheme);
        Task<LoyaltyScheme> GetLoyaltySchemeById(int id);
        Task<PosSystem> GetSystemDataByID();
        Task<PosSystem> UpdateSystemData(PosSystem posSystem);
        Task<List<PaymentGatewayAccount>> GetPaymentGatewayAccountListBySystemID();
        Task<PaymentGatewayAccount> GetPaymentGatewayAccountByID(int paymentGatewayAccountID);
        Task<KeyValuePair<bool, string>> InsertPaymentGatewayAccount(PaymentGatewayAccount entity);
        Task<KeyValuePair<bool, string>> UpdatePaymentGatewayAccount(PaymentGatewayAccount entity);
        Task<KeyValuePair<bool, string>> ArchivePaymentGatewayAccount(int paymentGatewayAccountID);
        Task<CheckoutUrlDto> CreateCheckoutUrlForTest(PaymentGatewayAccount account);
        Task<List<UnitDataItem>> GetAirShipUnits();
        /// <summary>
        /// Sends the whole list of IntegrationBranchUnitLinking entries in one call and gets back a
        /// single bool for the batch, not one per entry.
        /// </summary>
        Task<bool> AddEditBranchUnitLinking(List<IntegrationBranchUnitLinking> unitLinking);
        /// <summary>
        /// Both account lists are filtered by the given branch ids, and the results are messaging
        /// models from the QuavoBex.Core namespace, not the Sales.Core one.
        /// </summary>
        Task<List<QuavoBex.Core.Models.Messaging.EmailAccount>> GetEmailAccountsBySystemID(List<int> branchIDs);
        /// <summary>
        /// Takes only an account ID; no branch or system ID is passed, and
        /// GetSmsAccountsByBranchIDAndSystemID has the same shape.
        /// </summary>
        Task<QuavoBex.Core.Models.Messaging.EmailAccount> GetEmailAccountsByBranchIDAndSystemID(int accountID);
        Task<bool> AddNewEmailAccount(QuavoBex.Core.Models.Messaging.EmailAccount emailAccount);
        Task<bool> UpdateEmailAccount(QuavoBex.Core.Models.Messaging.EmailAccount emailAccount);
        Task<bool> ArchiveEmailAccount(int accountID);
        /// <summary>
        /// branchID is nullable, so a caller may pass null instead of a branch; SmsAccountIsExist
        /// takes the same argument.
        /// </summary>
        Task<bool> EmailAccountIsExist(int? branchID);
        Task<List<QuavoBex.Core.Models.Messaging.SmsAccount>> GetSmsAccountsBySystemID(List<int> branchIDs);
        Task<QuavoBex.Core.Models.Messaging.SmsAccount> GetSmsAccountsByBranchIDAndSystemID(int accountID);
        Task<bool> AddNewSmsAccount(QuavoBex.Core.Models.Messaging.SmsAccount smsAccount);
        Task<bool> UpdateSmsAccount(QuavoBex.Core.Models.Messaging.SmsAccount smsAccount);
        Task<bool> ArchiveSmsAccount(int accountID);
        Task<bool> SmsAccountIsExist(int? branchID);
        Task<Tuple<bool, string>> SendTestEmail(TestingEmailSmsMessagingDto testDto);
        Task<Tuple<bool, string>> SendTestSms(TestingEmailSmsMessagingDto testDto);
        Task<List<IntegrationData>> GetIntegrationDataBySystemID();
        /// <summary>
        /// Returns an int rather than the saved IntegrationData, unlike UpdateIntegrationData,
        /// which returns the entity.
        /// </summary>
        Task<int> AddNewIntegrationData(IntegrationData data);
        Task<IntegrationData> UpdateIntegrationData(IntegrationData data);
        Task<int> GetDeliveryMenuIdByBranchID(int branchID);
        /// <summary>
        /// Both lookups start from one branch ID; this one's result is the same kind of value as
        /// the branchMenuId argument of GetDeliverySettingById.
        /// </summary>
        Task<int> GetDeliveryBranchMenuIdByBranchID(int branchID);
        Task<List<LoyaltyScheme>> GetLoyaltySchemes();
        Task<List<PromotionalProductsDto>> GetPromotionalProductsBySystemID();
        /// <summary>
        /// Each result is a CustomeTuple of an int and a string, produced from a
        /// PromotionalProductsSearchDto query.
        /// </summary>
        Task<List<CustomeTuple<int, string>>> GetProductsNameAndVariantID(PromotionalProductsSearchDto searchDto);
        Task<PromotionalProducts> SavePromotionalProducts(PromotionalProducts promotionalProducts);
        Task DeletePromotionalProducts(int promotionalProductID);
        Task<PromotionalProducts> GetPromotionalProductByID(int promotionalProductID);
        Task<PromotionalProducts> EditPromotionalProducts(PromotionalProducts promotionalProducts);
        Task<List<PosSystemDto>> GetPosSystems();
    }
}
