/*
 * ID and name of one loyalty scheme, as offered in BranchOpeningTimeDto's LoyaltySchemes list.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class LoyaltySchemeList
    {
        public int LoyaltySchemeID { get; set; }
        public string Name { get; set; }
    }
}
