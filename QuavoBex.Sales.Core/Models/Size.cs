/*
 * Maps a size of M_Sizes with a required name of up to 50 characters. Its ProductVariants
 * collection pairs with ProductVariant.Size and starts empty from the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_Sizes")]
    public class Size : BaseModel
    {
        public Size()
        {
            ProductVariants = new HashSet<ProductVariant>();
        }

        [Key]
        public int SizeID { get; set; }

        [Required, StringLength(50)]
        public string Name { get; set; }

        [InverseProperty("Size")]
        public virtual ICollection<ProductVariant> ProductVariants { get; set; }
    }
}
