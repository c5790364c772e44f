/*
 * Entity for S_InstagramAccountDetails holding one system's Instagram app credentials, its
 * long-lived token with an expiry time, and the Instagram user ID, linked to the owning PosSystem.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_InstagramAccountDetails")]
    public class InstagramAccountDetails : BaseModel
    {
        /// <summary>
        /// Overriding the base SystemID and making it the key means each system has at most one
        /// row, and the same value is the foreign key to PosSystem.
        /// </summary>
        [Key]
        public override int SystemID { get; set; }
        public string LongLivedToken { get; set; }
        public DateTime ExpiresIn { get; set; }
        /// <summary>
        /// Validation reports these custom messages when the app ID or app secret is null or empty.
        /// </summary>
        [Required(ErrorMessage = "The Instagram App ID field is required.")]
        public string InstagramAppID { get; set; }
        [Required(ErrorMessage = "The Instagram App Secret field is required.")]
        public string InstagramAppSecret { get; set; }

        public string InstagramUserID { get; set; }
        [ForeignKey("SystemID")]
        public virtual PosSystem PosSystem { get; set; }
    }
}
