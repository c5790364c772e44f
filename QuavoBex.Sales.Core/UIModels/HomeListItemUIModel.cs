/*
 * Describes one home list entry as a BaseDto. It holds a background image, main, sub and shortcut
 * button texts, and a position with an optional shortcut position. It also carries a service
 * charge percent, a sales channel type, a URL, image height and original size values, and flags
 * for image availability, button visibility and use of the image height.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels
{
    public class HomeListItemUIModel : BaseDto
    {
        public int ItemID { get; set; }

        public string ItemBgIMage { get; set; }

        public string ItemBtnMainText { get; set; }

        public string ItemBtnSubText { get; set; }

        public string ItemShortcutText { get; set; }

        public short Position { get; set; }

        public decimal ServiceChargePercent { set; get; }

        /// <summary>
        /// Unlike the non-nullable Position, a null ShortcutPosition is distinct from zero.
        /// </summary>
        public short? ShortcutPosition { get; set; }

        public SalesChannelType SalesChannelTypeID { get; set; }

        public string Url { get; set; }

        public short? Height { get; set; }

        public int? OriginalWidth { get; set; }

        public int? OriginalHeight { get; set; }

        public bool IsAvailableImage { get; set; }

        public bool IsButtonVisible { get; set; }

        public bool UseImageHeight { get; set; }
    }
}
