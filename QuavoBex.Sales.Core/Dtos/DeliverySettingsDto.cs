/*
 * Holds the delivery pricing of one branch menu and channel: special range and its price, minimum
 * order, free-delivery threshold, maximum distance, and per-mile and fixed prices.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class DeliverySettingsDto
    {
        public int BranchMenuID { get; set; }
        public int BranchID { get; set; }
        public string Name { get; set; }
        public string BranchName { get; set; }
        public string ChannelName { get; set; }
        /// <summary>
        /// Distances are miles stored as double and prices are decimal; each is null when not set.
        /// </summary>
        public double? SpecialRangeMiles { get; set; }
        public decimal? SpecialRangeDeliveryPrice { get; set; }
        public decimal? MinOrderAmountForDelivery { get; set; }
        public decimal? OrderAmountForFreeDelivery { get; set; }
        public double? MaxDeliveryDistanceMiles { get; set; }
        public decimal? DeliveryPerMilePrice { get; set; }
        public decimal? DeliveryFixedPrice { get; set; }
    }
}
