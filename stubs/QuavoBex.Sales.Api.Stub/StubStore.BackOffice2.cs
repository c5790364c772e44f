// Stand-in for the product's backend REST API: the back office's second set of tables (feedback, content, message templates, loyalty and retention schemes, vouchers and gift cards, promotions, Instagram) and the Instagram stand-in's own data.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        public List<FeedbackTypes> FeedbackTypes { get; set; } = new List<FeedbackTypes>();

        /// <summary>
        /// The questions of order-feedback types; a deleted one is kept with Deleted set.
        /// </summary>
        public List<FeedbackQuestionairre> FeedbackQuestions { get; set; } = new List<FeedbackQuestionairre>();

        /// <summary>
        /// Customers' feedback, each with its answers to the order-feedback questions.
        /// </summary>
        public List<CustomersFeedback> CustomerFeedbacks { get; set; } = new List<CustomersFeedback>();
        public List<Global_FlagImages> FlagImages { get; set; } = new List<Global_FlagImages>();
        public List<MessageTemplates> MessageTemplates { get; set; } = new List<MessageTemplates>();
        public List<StubImage> Images { get; set; } = new List<StubImage>();

        /// <summary>
        /// Retention schemes with the branches and sales channels they are for.
        /// </summary>
        public List<AddEditRetentionDto> RetentionSchemes { get; set; } = new List<AddEditRetentionDto>();

        /// <summary>
        /// The uses of vouchers on orders.
        /// </summary>
        public List<VouchersLogs> VoucherLogs { get; set; } = new List<VouchersLogs>();
        public List<GiftCard> GiftCards { get; set; } = new List<GiftCard>();
        public List<StubReferScheme> ReferFriendSchemes { get; set; } = new List<StubReferScheme>();
        public List<PromotionalProducts> PromotionalProducts { get; set; } = new List<PromotionalProducts>();

        /// <summary>
        /// Each system's Instagram app and, once linked, its long-lived token.
        /// </summary>
        public List<InstagramAccountDetails> InstagramAccounts { get; set; } = new List<InstagramAccountDetails>();

        /// <summary>
        /// The posts products are tagged on, and the tags.
        /// </summary>
        public List<InstagramPost> InstagramPosts { get; set; } = new List<InstagramPost>();
        public List<InstagramPostProduct> InstagramPostProducts { get; set; } = new List<InstagramPostProduct>();

        /// <summary>
        /// The Instagram stand-in's apps, the posts of their accounts, and the codes and tokens it
        /// has given out.
        /// </summary>
        public List<InstagramApp> InstagramApps { get; set; } = new List<InstagramApp>();
        public List<InstagramMediaItem> InstagramMedia { get; set; } = new List<InstagramMediaItem>();
        public List<InstagramGrant> InstagramCodes { get; set; } = new List<InstagramGrant>();
        public List<InstagramGrant> InstagramTokens { get; set; } = new List<InstagramGrant>();
    }

    /// <summary>
    /// An uploaded image: its file name in the folder of a guid.
    /// </summary>
    public class StubImage
    {
        public Guid Folder { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }

    public class StubReferScheme : ReferaFriendScheme
    {
        public int SystemID { get; set; }
    }

    /// <summary>
    /// An app registered with the Instagram stand-in and the account that grants it access on the
    /// stand-in's authorise step.
    /// </summary>
    public class InstagramApp
    {
        public string AppID { get; set; }
        public string AppSecret { get; set; }
        public string UserID { get; set; }
        public string Username { get; set; }
    }

    public class InstagramMediaItem
    {
        public string UserID { get; set; }
        public string id { get; set; }
        public string caption { get; set; }
        public string media_url { get; set; }
        public string timestamp { get; set; }
    }

    /// <summary>
    /// An authorisation code or access token the Instagram stand-in gave an app for an account.
    /// </summary>
    public class InstagramGrant
    {
        public string Value { get; set; }
        public string AppID { get; set; }
        public string UserID { get; set; }
        public string RedirectUri { get; set; }
        public DateTime ExpiresUtc { get; set; }
    }
}
