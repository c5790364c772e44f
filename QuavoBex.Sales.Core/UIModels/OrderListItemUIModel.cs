/*
 * One product line in an order: title, currency, decimal price, image, a double quantity and the
 * option items chosen with it.
 */
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
    public class OrderListItemUIModel
    {
        public string ProductTitle { get; set; }
        public string ProductCurrency { get; set; }
        public decimal ProductPrice { get; set; }
        public string ProductImage { get; set; }
        public double ProductQuantity { get; set; }
        public List<OptionItemUIModel> ProductOptions { get; set; }
    }
}
