using System;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A product variant promoted from StartDate; a null EndDate leaves the promotion open.
    /// </summary>
    public class PromotionalProducts : BaseModel
    {
        public int PromotionalProductID { get; set; }
        public PromotionalProductsType PromotionalProductType { get; set; }
        public int ProductVariantID { get; set; }
        public Product Product { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
