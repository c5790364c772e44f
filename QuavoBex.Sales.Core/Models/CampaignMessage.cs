/*
 * Maps a message of a campaign in S_CampaignMessages, with a message type stored as tinyint and a
 * required subject and body, linked to its Campaign through CampaignID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace QuavoBex.Sales.Core.Models
{
    [Table("S_CampaignMessages")]
    public class CampaignMessage : BaseModel
    {
        [Key]
        public int CampaignMessageID { get; set; }

        public int CampaignID { get; set; }

        [Column(TypeName = "tinyint")]
        public CampaignMessageType MessageType { get; set; }

        [Required]
        public string Subject { get; set; }

        [Required]
        public string Body { get; set; }

        [ForeignKey("CampaignID")]
        public Campaign Campaign { get; set; }
    }
}
