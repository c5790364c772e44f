/*
 * Maps an image row for a sales channel, mapping the Id-cased properties onto the ID-named
 * columns; the channel, the legacy ID and the original pixel size may all be null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_SalesChannelImages")]
    public class SalesChannelImage: FileTableBase
    {
        [Key, Column("SalesChannelImageID")]
        public int SalesChannelImageId { get; set; }

        [Column("SalesChannelID")]
        public int? SalesChannelId { get; set; }
        
        public int? SalesChannelLegacyID { get; set; }

        public int? OriginalWidth { get; set; }
        public int? OriginalHeight { get; set; }
    }
}
