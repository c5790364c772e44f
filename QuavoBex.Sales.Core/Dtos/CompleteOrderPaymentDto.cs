using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// Data needed to finish paying for a bag-based order.
    /// </summary>
    public class CompleteOrderPaymentDto
    {
        public BagUIModel Bag { get; set; }
        public int OrderId { get; set; }
        public string PaymentToken { get; set; }
        public int SystemID { get; set; }
        /// <summary>
        /// A byte, so country ids above 255 cannot be carried.
        /// </summary>
        public byte CountryID { get; set; }

        /// <summary>
        /// Used fot updating the device token in order to push the notification to that device in future
        /// </summary>
        public string DeviceToken { get; set; }
    }
}
