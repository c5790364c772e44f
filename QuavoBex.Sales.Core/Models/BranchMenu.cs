/*
 * Maps a row of M_BranchMenus that ties a menu to a branch, optionally for one sales channel, with
 * its default price level and order type, a per-order limit on repeated items, and delivery
 * pricing limits. Branch, Menu and SalesChannel are resolved through BranchID, MenuID and
 * SalesChannelID, and MenuActiveTimes holds the rows whose BranchMenu points back here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace QuavoBex.Sales.Core.Models
{
    [Table("M_BranchMenus")]
    public class BranchMenu : SyncBaseModel
    {
        /// <summary>
        /// Starts with an empty set so active times can be added to a new instance without a null
        /// check.
        /// </summary>
        public BranchMenu()
        {
            this.MenuActiveTimes = new HashSet<MenuActiveTime>();
        }

        [Key]
        public int BranchMenuID { get; set; }

        public int BranchID { get; set; }

        /// <summary>
        /// Nullable, so the SalesChannel navigation is optional and a menu can be linked with no
        /// channel.
        /// </summary>
        public int? SalesChannelID { get; set; }

        public int MenuID { get; set; }

        public int DefaultPriceLevelID { get; set; }

        public int DefaultOrderTypeID { get; set; }

        public bool Disabled { get; set; }

        public byte? CountryID { get; set; }

        public int? MaximumSameItemsPerOrder { get; set; }

        /// <summary>
        /// The double is held in a decimal(9, 3) column, so only three decimal places are kept; 2.5
        /// miles is stored as 2.500.
        /// </summary>
        [Column(TypeName = "decimal(9, 3)")]
        public double? SpecialRangeMiles { get; set; }

        /// <summary>
        /// Money columns hold the delivery amounts in the currency's units; null means the value is
        /// not set for this menu.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal? SpecialRangeDeliveryPrice { get; set; }

        [Column(TypeName = "money")]
        public decimal? MinOrderAmountForDelivery { get; set; }

        [Column(TypeName = "money")]
        public decimal? OrderAmountForFreeDelivery { get; set; }

        [Column(TypeName = "decimal(9, 3)")]
        public double? MaxDeliveryDistanceMiles { get; set; }

        [Column(TypeName = "money")]
        public decimal? DeliveryPerMilePrice { get; set; }

        [Column(TypeName = "money")]
        public decimal? DeliveryFixedPrice { get; set; }

        [ForeignKey("BranchID")]
        [InverseProperty("BranchMenus")]
        public virtual Branch Branch { get; set; }

        [ForeignKey("MenuID")]
        [InverseProperty("BranchMenus")]
        public virtual Menu Menu { get; set; }

        [ForeignKey("SalesChannelID")]
        [InverseProperty("BranchMenus")]
        public virtual SalesChannel SalesChannel { get; set; }

        /// <summary>
        /// Pairs with the BranchMenu navigation on MenuActiveTime, so these rows are the ones whose
        /// key points back to this menu.
        /// </summary>
        [InverseProperty("BranchMenu")]
        public virtual ICollection<MenuActiveTime> MenuActiveTimes { get; set; }

        public bool? IsBusy { get; set; }
    }
}
