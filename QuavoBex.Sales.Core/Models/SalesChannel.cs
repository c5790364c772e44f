/*
 * Maps a sales channel of M_SalesChannels, together with SalesChannelHiddenMenuItem, which pairs a
 * channel with a MenuItem. A channel belongs to a PosSystem and owns branch menus and images. Its
 * two NotMapped flags carry view state that is never saved.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_SalesChannels")]
    public class SalesChannel : SyncBaseModel
    {
        /// <summary>
        /// BranchMenus starts as an empty set so items can be added before any load. Images gets no
        /// such start and stays null until it is assigned or loaded.
        /// </summary>
        public SalesChannel()
        {
            BranchMenus = new HashSet<BranchMenu>();
        }

        [Key]
        public int SalesChannelID { get; set; }

        [Required, StringLength(500)]
        public string ChannelName { get; set; }

        public string SubText { get; set; }

        public string ShortcutText { get; set; }

        public short Position { get; set; }

        public decimal ServiceChargePercent { get; set; }

        public byte? CountryID { get; set; }


        /// <summary>
        /// SystemID is not declared here, so the foreign key uses the one inherited through
        /// SyncBaseModel from BaseModel.
        /// </summary>
        [ForeignKey("SystemID"), InverseProperty("SalesChannels")]
        public virtual PosSystem System { get; set; }

        [InverseProperty("SalesChannel")]
        public virtual ICollection<BranchMenu> BranchMenus { get; set; }

        public virtual ICollection<SalesChannelImage> Images { get; set; }

        public SalesChannelType SalesChannelTypeID { get; set; }

        [MaxLength(500)]
        public string Url { get; set; }

        public SalesChannelVisibility? Visible { get; set; }

        public short? ShortcutPosition { get; set; }
        public short? Height { get; set; }
        public bool? HideButton { get; set; }
        public bool? CanReject { get; set; }

        [NotMapped]
        public bool? IsAvailableImage { get; set; }
        [NotMapped]
        public bool IsSelected { get; set; }
    }

    [Table("M_SalesChannelHiddenMenuItems")]
    public class SalesChannelHiddenMenuItem : BaseModel
    {
        public int SalesChannelID { get; set; }
        public int MenuItemID { get; set; }

        [ForeignKey("SalesChannelID")]
        public SalesChannel SalesChannel { get; set; }
        [ForeignKey("MenuItemID")]
        public MenuItem MenuItem { get; set; }

    }

}
