/*
 * A promotion on a product, with its type, product name and dates; StartDate is required, while
 * EndDate may be null.
 */
using System;

namespace QuavoBex.Sales.Core.Dtos
{
    public class PromotionalProductsDto
    {
        public int PromotionalProductID { get; set; }
        public string PromotionalProductType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ProductName { get; set; }
    }
}
