using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// An order a customer placed before, kept with the customer.
    /// </summary>
    [Table("C_PreviousOrders")]
    public class PreviousOrder : BaseModel
    {
        [Key]
        public int PreviousOrderID { get; set; }
        public int CustomerID { get; set; }
        public int OrderID { get; set; }

        [ForeignKey("CustomerID"), InverseProperty("PreviousOrders")]
        public virtual Customer Customer { get; set; }
    }
}
