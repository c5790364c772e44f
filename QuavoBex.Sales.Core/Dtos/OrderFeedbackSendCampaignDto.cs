using System;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// Order data used to schedule a feedback campaign.
    /// </summary>
    public class OrderFeedbackSendCampaignDto : BaseDto
    {
        /// <summary>
        /// order id
        /// </summary>
        public int OrderID { get; set; }
        /// <summary>
        /// customer id
        /// </summary>
        public int CustomerID { get; set; }
        public int CountryID { get; set; }

        /// <summary>
        /// order collection/delivery order time
        /// </summary>
        public DateTime? CollectionDeliveryTime { get; set; }
    }
}
