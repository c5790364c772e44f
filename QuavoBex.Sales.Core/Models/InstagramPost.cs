/*
 * Entity for S_InstagramPosts holding a required image URL and a long post ID that is separate
 * from the int key, plus the product tags placed on the post.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_InstagramPosts")]
    public class InstagramPost : BaseModel
    {
        [Key]
        public int InstagramPostID { get; set; }
        public long PostID { get; set; }
        [Required]
        public string ImageUrl { get; set; }
        /// <summary>
        /// Each InstagramPostProduct points back here through its InstagramPost navigation.
        /// </summary>
        [InverseProperty("InstagramPost")]
        public ICollection<InstagramPostProduct> InstagramPostProducts { get; set; }
    }
}
