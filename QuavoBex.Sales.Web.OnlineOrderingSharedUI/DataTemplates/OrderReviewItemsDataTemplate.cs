using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    /// <summary>
    /// One read-only line of the order under review, shown as a line of an order summary.
    /// </summary>
    public class OrderReviewItemsDataTemplate : OrderDetailsListDataTemplate
    {
        [Parameter]
        public BagOrderItemUIModel OrderReviewItem
        {
            get => OrderItem;
            set => OrderItem = value;
        }
    }
}
