using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A scheme that wins back customers who have not ordered for a number of days.
    /// </summary>
    [Table("M_RetentionSchemes")]
    public class RetentionScheme : BaseModel
    {
        [Key]
        public int RetentionSchemeID { get; set; }
        public string RetentionName { get; set; }
        public int? RetentionDays { get; set; }
    }
}
