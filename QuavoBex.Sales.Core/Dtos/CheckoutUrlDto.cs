/*
 * Result of starting or finishing a checkout: the payment URL, token and key, the gateway type,
 * and, where set, the order ID, date, success flag and failure details.
 */
using System;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;

namespace QuavoBex.Sales.Core.Dtos
{
    public class CheckoutUrlDto
    {
        public string Url { get; set; }
        public string PaymentToken { get; set; }
        public string SecretKey { get; set; }
        public int? OrderID { get; set; }
        /// <summary>
        /// Nullable, so a result can leave success unset instead of reporting false.
        /// </summary>
        public bool? IsSuccessfulOrder { get; set; }
        public FailureType? FailureType { get; set; }
        public string FailureMessage { get; set; }
        public string UserNoticeMessage { get; set; }
        public string FailureMessageTitle { get; set; }
        public DateTime? OrderDate { get; set; }
        public PaymentGatewayType PaymentGatewayType { get; set; }
    }
}
