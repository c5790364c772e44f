/*
 * Maps the per-system, per-country settings of S_SystemsCountries: language, payment accounts,
 * social and deep link URLs, loyalty and referral scheme IDs, Stripe and merchant fees, and web
 * logo data. The navigations to Country, S_Languages, PosSystem, PaymentGatewayAccount and
 * LoyaltyScheme come from the ID properties named in their ForeignKey attributes. Two NotMapped
 * strings hold values that exist only in memory.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_SystemsCountries")]
    public class SystemsCountries : BaseModel
    {
        /// <summary>
        /// Overrides the SystemID from BaseModel's chain. Because CountryID is also marked as a
        /// key, a row is identified by the pair of both values.
        /// </summary>
        [Key]
        public override int SystemID { get; set; }

        [Key]
        public byte CountryID { get; set; }

        public int LanguageID { get; set; }
        public int? PaymentGatewayAccountID { get; set; }
        /// <summary>
        /// Members marked Obsolete remain mapped columns; the attribute only makes the compiler
        /// warn wherever code uses them.
        /// </summary>
        [Column(TypeName = "decimal(9,2)"), Obsolete]
        public decimal LoyaltyPointsPerCurrencyUnit { get; set; }
        [Column(TypeName = "decimal(9,6)"), Obsolete]
        public decimal LoyalyPointValue { get; set; }

        public string FacebookUrl { get; set; }

        public string TikTokUrl { get; set; }

        public string InstagramUrl { get; set; }

        public string AndroidDeepFacebookUrl { get; set; }

        public string IOSDeepFacebookUrl { get; set; }

        public string AndroidDeepTikTokUrl { get; set; }

        public string IOSDeepTikTokUrl { get; set; }

        public string AndroidDeepInstagramUrl { get; set; }

        public string IOSDeepInstagramUrl { get; set; }

        public bool IsMiles { get; set; } // Set to true if you want to use miles

        

        [Obsolete]
        public byte NumberOfStampsForFreeItem { get; set; }

        [MaxLength(100)]
        [Obsolete]
        public string StampProductTypeName { get; set; }

        public Guid DataVersion { get; set; }

        public Guid SyncMenuUID { get; set; }

        public int? PaypalAccountID { get; set; }

        public Guid AdminCompanyID { get; set; }

        public int? ServerProviderLocationId { get; set; }

        public string FirebaseCredentialsJson { get; set; }

        public string DiscountEndpoint { get; set; }

        public bool TaxIncludedInPrices { get; set; }

        /// <summary>
        /// decimal(9,6) allows values up to 999.999999, so a percent fee keeps six decimals.
        /// </summary>
        [Column(TypeName = "decimal(9,6)")]
        public decimal? StripePercentFee { get; set; }

        /// <summary>
        /// smallmoney is SQL Server's four-decimal money type, ranging roughly ±214,748.3648.
        /// </summary>
        [Column(TypeName = "smallmoney")]
        public decimal? StripeFixedFee { get; set; }

        [Column(TypeName = "smallmoney")]
        public decimal? MerchantFee { get; set; }

        public bool? RetentionByBranches { get; set; }

        public int? ReferaFriendSchemeID { get; set; }

        [ForeignKey("CountryID"), InverseProperty("SystemsCountries")]
        public virtual Country Country { get; set; }

        [ForeignKey("LanguageID"), InverseProperty("SystemsCountries")]
        public virtual S_Languages Language { get; set; }

        [ForeignKey("SystemID"), InverseProperty("SystemsCountries")]
        public virtual PosSystem System { get; set; }

        /// <summary>
        /// Two navigations reach PaymentGatewayAccount through different keys, so one row can point
        /// at two separate accounts.
        /// </summary>
        [ForeignKey("PaymentGatewayAccountID")]
        public PaymentGatewayAccount PaymentGatewayAccount { get; set; }
        [ForeignKey("PaypalAccountID")]
        public PaymentGatewayAccount PaypalAccount { get; set; }

        [NotMapped]
        public string FreePointsOnRegisterText { get; set; }


        public int? LoyaltySchemeID { get; set; }
        [ForeignKey("LoyaltySchemeID")]
        public LoyaltyScheme LoyaltyScheme { get; set; }
        public string OnlineOrderingSubDomain { get; set; }

        #region Web Logo

        public string WebLogoFileName { get; set; }

        /// <summary>
        /// Not stored: EF never fills it, so code must set it after loading.
        /// </summary>
        [NotMapped]
        public string WebLogoURL { get; set; }

        #endregion

    }
}
