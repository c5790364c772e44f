/*
 * Numbers the kinds of campaign filter as bytes.
 */
namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// What a campaign filter matches customers on.
    /// </summary>
    public enum CampaignFilterType : byte
    {
        /// <summary>
        /// Only Age has a value set; each later member counts up by one, so Wallet is 13 and
        /// Birthdate is 17.
        /// </summary>
        Age = 1,
        Gender,
        Email,
        Birthday,
        City,
        Location,
        LastActive,
        TotalLoyalityBalance,
        BonusBalance,
        AverageSpend,
        TotalSpend,
        BonusSchemeMembership,
        Wallet,
        HasConsented,
        OptedInForCampaigns,
        SendtoAnonymousCustomers,
        Birthdate,
    }
}
