/*
 * Describes a sales branch in table S_Branches: its address, country, payment gateway account,
 * loyalty scheme, POS system, menus, phone numbers, out-of-stock items, links and delivery pricing
 * bands. Two methods derive values from these loaded collections. MenuID picks the first menu that
 * has an enabled active time, and MaxDeliveryDistanceMiles takes the largest band distance. Both
 * return null when there is nothing to use. The NotMapped properties hold screen state only and
 * are never stored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_Branches")]
    public class Branch : SyncBaseModel
    {
        /// <summary>
        /// Three of the navigation collections start empty so that new branches can be filled
        /// without null checks.
        /// </summary>
        public Branch()
        {
            BranchMenus = new HashSet<BranchMenu>();
            BranchPhoneNumbers = new HashSet<BranchPhoneNumber>();
            OutOfStockItems = new HashSet<OutOfStockItem>();
        }

        [Key]
        public int BranchID { get; set; }
        public byte CountryID { get; set; }
        public int CompanyID { get; set; }
        [Required, StringLength(100)]
        public string Name { get; set; }
        public int AddressID { get; set; }
        [Required, StringLength(1000)]
        public string OpeningTimes { get; set; }
        [Description("Collection wait time in minutes")]
        public int CollectionWaitTime { get; set; }
        /// <summary>
        /// A byte, so the delivery wait is 0 to 255 minutes, and null when it is not set.
        /// </summary>
        [Description("Delivery wait time in minutes")]
        public byte? DeliveryWaitTime { get; set; }
        public string BookAtTableUrl { get; set; }
        public string UberEatsURL { get; set; }
        public string DeliverooURL { get; set; }
        public string AndroidDeepUberEatsURL { get; set; }
        public string IOSDeepUberEatsURL { get; set; }
        public string AndroidDeepDeliverooURL { get; set; }
        public string IOSDeepDeliverooURL { get; set; }
        public bool IsHeadquaters { get; set; }
        public int? ProviderLocationID { get; set; }
        public int? PaymentGatewayAccountID { get; set; }
        [Column(TypeName = "nvarchar(50)")]
        public string RemoveServiceCode { get; set; }
        public int? LoyaltySchemeID { get; set; }
        public string StripeDestinationID { get; set; }
        public bool? Inactive { get; set; }
        public decimal? VatRate { get; set; }

        [ForeignKey("AddressID")]
        public virtual Address Address { get; set; }
        [ForeignKey("CountryID")]
        public virtual Country Country { get; set; }
        /// <summary>
        /// The key comes from the SystemID property, which links the branch to its POS system.
        /// </summary>
        [ForeignKey("SystemID")]
        public virtual PosSystem System { get; set; }
        [InverseProperty("Branch")]
        public virtual ICollection<BranchMenu> BranchMenus { get; set; }
        public virtual ICollection<BranchPhoneNumber> BranchPhoneNumbers { get; set; }
        public virtual ICollection<OutOfStockItem> OutOfStockItems { get; set; }
        [InverseProperty("Branch")]
        public virtual ICollection<BranchLink> BranchLinks { get; set; }
        [StringLength(50)]
        public string BookTableButtonText { get; set; }

        public short Position { get; set; }
        /// <summary>
        /// Defaults to true and is not persisted, so the map option shows unless something turns it
        /// off.
        /// </summary>
        [NotMapped]
        public bool ShowViewMap { get; set; } = true;

        [ForeignKey("PaymentGatewayAccountID")]
        public PaymentGatewayAccount PaymentGatewayAccount { get; set; }

        [ForeignKey("LoyaltySchemeID")]
        public LoyaltyScheme LoyaltyScheme { get; set; }

        /// <summary>
        /// Walks BranchMenus in enumeration order and returns the first menu that has at least one
        /// active time whose IsEnabled() is true. A menu whose MenuActiveTimes is null counts as
        /// inactive, and a null BranchMenus gives null. For example, menu A with no enabled times
        /// and menu B with one gives B.
        /// </summary>
        private BranchMenu ActiveBranchMenu
        {
            get
            {
                return BranchMenus?.Where(bm => bm.MenuActiveTimes?.Any(mat => mat.IsEnabled()) ?? false).FirstOrDefault();
            }
        }

        public ICollection<MDeliveryRadiusPricing> DeliveryRadiusPricing { get; set; }

        /// <summary>
        /// Returns the largest ToDistance across the pricing bands as a double. Bands reaching 2, 5
        /// and 3.5 give 5.0. A null or empty collection gives null rather than zero, so callers can
        /// tell "no delivery bands" apart from a real distance.
        /// </summary>
        public double? MaxDeliveryDistanceMiles()
        {
            if (DeliveryRadiusPricing?.Any() ?? false)
            {

                return (double)DeliveryRadiusPricing.Max(x => x.ToDistance);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Null when no menu is active right now, or when BranchMenus is not loaded.
        /// </summary>
        public int? MenuID()
        {
            return ActiveBranchMenu?.MenuID;
        }

        /// <summary>
        /// These properties exist for selection and display on screen and are never stored in the
        /// table.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }
        [NotMapped]
        public long UnitID { get; set; }
        [NotMapped]
        public string SelectLocationButtonText { get; set; }
        [NotMapped]
        public string RecentLocationText { get; set; }
        [NotMapped]
        public bool? SystemCanOrderAhead { get; set; }
    }
}
