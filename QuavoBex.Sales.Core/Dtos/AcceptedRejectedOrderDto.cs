/*
 * Carries the outcome of an order accept or reject notification, with its country, system, order,
 * customer, branch and sales channel keys. ErrorMsg starts as an empty string, not null.
 */
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.Dtos
{
    public class AcceptedRejectedOrderDto
    {
        public int CountryID { get; set; }
        public int SystemID { get; set; }
        public int OrderId { get; set; }
        public OrderNotificationtype OrderNotificationtype { get; set; }
        public SalesChannelType SalesChannelType { get; set; }
        public int CustomerID { get; set; }
        public int BranchID { get; set; }
        public string ErrorMsg { get; set; } = string.Empty;
    }
}
