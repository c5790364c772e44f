/*
 * Search request matching promotional products by product name.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class PromotionalProductsSearchDto
    {
        public string ProductName { get; set; }
    }
}
