using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// One past order with its date, price and line items, all already formatted for display.
    /// </summary>
    public class MyOrdersItemUIModel
    {
        public string OrderDate { get; set; }

        public string OrderType { get; set; }
        public string OrderCurrency { get; set; }
        public string OrderPrice { get; set; }

        public List<OrderListItemUIModel> OrderItemsList { get; set; }
    }
}
