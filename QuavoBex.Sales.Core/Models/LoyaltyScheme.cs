/*
 * Holds one loyalty scheme's stored points and stamps settings, mapped to the S_LoyaltySchemes
 * table, and works out from them which earning and redemption modes apply. The derived properties
 * are marked NotMapped, so they are recomputed from the stored columns on each read. A comparison
 * with a null nullable decimal is false, so an unset rate, value or minimum spend counts the same
 * as zero.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_LoyaltySchemes")]
    public class LoyaltyScheme : BaseModel
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int LoyaltySchemeID { get; set; }
        public bool IsStampsEnabled { get; set; }
        public bool IsPointsEnabled { get; set; }
        public string Name { get; set; }
        public bool? IsArchived { get; set; }


        public decimal? FreePointsOnRegister { get; set; }

        public decimal? LoyaltyPointsPerCurrencyUnit { get; set; }
        [NotMapped]
        public bool IsPointsReadyToBeEarned
        {
            get
            {
                // A null rate makes the lifted comparison false, so points cannot be earned until
                // a positive rate is set, even with points enabled.
                return IsPointsEnabled && LoyaltyPointsPerCurrencyUnit > 0;
            }
        }


        public decimal? LoyaltyPointValue { get; set; }

        [NotMapped]
        public bool IsPointsReadyToBeRedeemed
        {
            get
            {
                return IsPointsEnabled && LoyaltyPointValue > 0;
            }
        }




        public decimal? StampMinimumSpend { get; set; }
        /// <summary>
        /// check if the products with categories that earns stamp will earn (if the products are earning stamps)
        /// </summary>
        /// <param name="isProductEarnStamps"></param>
        /// <returns></returns>
        public bool IsStampEarnedPerProduct(bool isProductEarnStamps)
        {
            // This and IsStampEarnedByMinimumSpend never both hold: StampMinimumSpend of null or 0
            // selects per-product earning, while 10 selects minimum-spend earning. Both also need
            // a non-blank StampProductTypeName.
            return isProductEarnStamps && IsStampsEnabled && !(StampMinimumSpend > 0) && !string.IsNullOrWhiteSpace(StampProductTypeName);
        }
        /// <summary>
        /// check if the order total qualifies for minimum spend to earn stamps
        /// </summary>
        /// <returns></returns>
        public bool IsStampEarnedByMinimumSpend()
        {
            return IsStampsEnabled && StampMinimumSpend > 0 && !string.IsNullOrWhiteSpace(StampProductTypeName);
        }

        public byte? NumberOfStampsForFreeItem { get; set; }

        public string StampProductTypeName { get; set; }



        public decimal? StampRedeemValue { get; set; }

        //is the redeem value is percentage of totoal or a fixed value
        public bool? StampRedeemIsPercent { get; set; }

        [NotMapped]
        public bool IsStampRedeemedAsProduct { get => IsStampsEnabled && !(StampRedeemValue > 0) && !string.IsNullOrWhiteSpace(StampProductTypeName); }

        [NotMapped]
        public bool IsStampRedeemedAsPreConfiguredValue { get => IsStampsEnabled && StampRedeemValue > 0 && StampRedeemIsPercent != true && !string.IsNullOrWhiteSpace(StampProductTypeName); }

        [NotMapped]
        public bool IsStampRedeemedAsPercentOfOrderTotal { get => IsStampsEnabled && StampRedeemValue > 0 && StampRedeemIsPercent == true && !string.IsNullOrWhiteSpace(StampProductTypeName); }

        [NotMapped]
        public bool IsStampReadyToBeRedeemed
        {
            get
            {
                return IsStampsEnabled && (IsStampRedeemedAsPercentOfOrderTotal || IsStampRedeemedAsProduct || IsStampRedeemedAsPreConfiguredValue);
            }
        }


        public bool? AutoRedeem { get; set; }


        public int? AutoReedemValidForDays { get; set; }





    }
}
