/*
 * Entity for P_InstagramPostProducts tagging one product on one Instagram post with required text
 * and an X, Y position. Both navigations bind through ForeignKey attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("P_InstagramPostProducts")]
    public class InstagramPostProduct : BaseModel
    {
        [Key]
        public int InstagramPostProductID { get; set; }
        public int InstagramPostID { get; set; }

        public int ProductID { get; set; }

        [Required]
        public string Text { get; set; }

        /// <summary>
        /// X and Y are stored as doubles. This class does not fix their unit or range.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }
        [ForeignKey("ProductID")]
        public Product Product { get; set; }

        [ForeignKey("InstagramPostID")]
        public InstagramPost InstagramPost { get; set; }
    }
}
