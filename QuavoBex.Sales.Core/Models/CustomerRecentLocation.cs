/*
 * Entity for C_CustomerRecentLocations that records a date on which a customer was linked to a
 * branch. Both IDs are required ints, and the two navigations bind to them through ForeignKey
 * attributes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("C_CustomerRecentLocations")]
    public class CustomerRecentLocation : BaseModel
    {
        public int CustomerID { get; set; }

        public int BranchID { get; set; }

        public DateTime Date { get; set; }


        [ForeignKey("CustomerID")]
        public Customer Customer { get; set; }

        
        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }
    }
}
