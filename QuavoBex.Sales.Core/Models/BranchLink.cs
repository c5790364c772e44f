/*
 * Maps a row of S_BranchLinks: a button for one branch and country, shown as text or as an image,
 * that opens a web URL or a deep link for the device's platform. DeepURL is not stored and holds
 * whatever SetDeepLink last picked, so SetDeepLink must run before DeepURL is read.
 */
#nullable enable
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_BranchLinks")]
    public class BranchLink : BaseModel
    {
        [Key]
        public int BranchLinkID { get; set; }

        public int BranchID { get; set; }

        public byte CountryID { get; set; }

        /// <summary>
        /// The enum is stored as a one-byte tinyint column.
        /// </summary>
        [Column(TypeName = "tinyint")]
        public ButtonTypes ButtonStyle { get; set; }

        [MaxLength(100)]
        public string? ButtonText { get; set; }

        [MaxLength(100)]
        public string? ButtonImageUrl { get; set; }

        [Column(TypeName = "nvarchar(max)")]
        public string? Url { get; set; }

        [Column(TypeName = "nvarchar(max)")]
        public string? AndroidDeepUrl { get; set; }

        [Column(TypeName = "nvarchar(max)")]
        public string? IOSDeepUrl { get; set; }

        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }

        /// <summary>
        /// An empty or whitespace-only image URL counts as no image, so the button is a text
        /// button.
        /// </summary>
        [NotMapped]
        public bool IsImageButton => !string.IsNullOrWhiteSpace(ButtonImageUrl);

        [NotMapped]
        public string? DeepURL { get; set; }

        /// <summary>
        /// sets device URL
        /// </summary>
        /// <param name="isIOS">true if ios device, else android</param>
        public void SetDeepLink(bool isIOS)
        {
            // Only null falls back to Url, so an empty platform link is kept. For example, with
            // isIOS false, AndroidDeepUrl null and Url set, DeepURL becomes Url.
            DeepURL = !isIOS ? AndroidDeepUrl ?? Url : IOSDeepUrl ?? Url;
        }
    }
}
