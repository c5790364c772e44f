/*
 * Sums a customer's loyalty points and stamps and turns earned and redeemed points into money
 * using a per-point value.
 */
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.Dtos
{
    public class CustomerTransactionSumDto
    {
        public decimal PointSum { get; set; }
        public decimal LoyaltyPointsPerCurrencyUnit { get; set; }
        public int StampSum { get; set; }
        public decimal TotalPointsEarned { get; set; }
        public decimal TotalPointsRedeemed { get; set; }
        /// <summary>
        /// Uses LoyaltyPointValue when it is positive, otherwise the scheme's value, otherwise 0.
        /// For example, 0.05 × 200 points gives 10. The empty setter discards any writes.
        /// </summary>
        public decimal TotalPointsEarnedAmount
        {
            get { return (LoyaltyPointValue > 0 ? LoyaltyPointValue : (LoyaltyScheme?.LoyaltyPointValue ?? 0)) * TotalPointsEarned; }
            set { }
        }
        public decimal TotalPointsRedeemedAmount
        {
            get { return (LoyaltyPointValue > 0 ? LoyaltyPointValue : (LoyaltyScheme?.LoyaltyPointValue ?? 0)) * TotalPointsRedeemed; }
            set { }
        }
        /// <summary>
        /// Plain sum of the two amounts; for example, 10 earned and 4 redeemed give 14.
        /// </summary>
        public decimal NetPointsAmount
        {
            get { return TotalPointsEarnedAmount + TotalPointsRedeemedAmount; }
        }
        
        public decimal LoyaltyPointValue { get; set; }
        public int? BranchID { get; set; }
        public string BranchName { get; set; }
        /// <summary>
        /// True only with at least one stamp and at least the scheme's NumberOfStampsForFreeItem.
        /// For example, 8 stamps against a threshold of 8 qualifies.
        /// </summary>
        public bool IsEligibleForStampDiscount => StampSum > 0 && StampSum >= LoyaltyScheme.NumberOfStampsForFreeItem;
        public string CustomerQRUrl { get; set; }
        public LoyaltyScheme LoyaltyScheme { get; set; } = new LoyaltyScheme();
    }
}
