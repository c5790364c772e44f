/*
 * Maps products to table M_Products, with a required name of at most 500 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_Products")]
    public class Product : BaseModel
    {
        [Key]
        public int ProductID { get; set; }
        [Required, StringLength(500)]
        public string Name { get; set; }
    }
}
