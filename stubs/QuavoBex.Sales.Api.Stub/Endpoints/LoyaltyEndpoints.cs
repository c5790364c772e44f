// Stand-in for the product's backend REST API: loyalty schemes and customers' points.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Loyalty/GetBranchLoyaltyScheme?branchId=&amp;countryId= (the branch's scheme, or else the
    /// system country's) and Customers/GetCustomerPointsByBranch?customerId=&amp;branchId=&amp;countryId=
    /// (the customer's points and stamps at that branch, branchId 0: at all branches, with the same
    /// scheme). countryId 0 means the system's first country.
    /// </summary>
    public static class LoyaltyEndpoints
    {
        public static void MapLoyaltyEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Loyalty/GetBranchLoyaltyScheme", (int systemId, int branchId, int countryId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Sum(store, systemId, branchId, countryId));
                }
            });

            system.MapGet("/Customers/GetCustomerPointsByBranch", (int systemId, int customerId, int branchId, int countryId, StubStore store) =>
            {
                lock (store)
                {
                    var sum = Sum(store, systemId, branchId, countryId);
                    var transactions = store.CustomerPointTransactions.Where(t => t.SystemID == systemId && t.CustomerID == customerId && (branchId == 0 || t.BranchID == branchId)).ToList();
                    sum.PointSum = transactions.Sum(t => t.Points ?? 0);
                    sum.StampSum = transactions.Sum(t => t.Stamps);
                    // Redemptions are kept as negative points.
                    sum.TotalPointsEarned = transactions.Where(t => t.Points > 0).Sum(t => t.Points.Value);
                    sum.TotalPointsRedeemed = transactions.Where(t => t.Points < 0).Sum(t => t.Points.Value);
                    return StubJson.Reply(sum);
                }
            });
        }

        /// <summary>
        /// An empty sum with the loyalty scheme of the branch, or else of the system's country,
        /// and that scheme's rates.
        /// </summary>
        private static CustomerTransactionSumDto Sum(StubStore store, int systemId, int branchId, int countryId)
        {
            var branch = store.Branches.FirstOrDefault(b => b.SystemID == systemId && b.BranchID == branchId);
            var schemeId = branch?.LoyaltySchemeID ?? store.SystemCountry(systemId, countryId == 0 ? null : (byte?)countryId)?.LoyaltySchemeID;
            var scheme = store.LoyaltySchemes.FirstOrDefault(s => s.SystemID == systemId && s.LoyaltySchemeID == schemeId) ?? new LoyaltyScheme();
            return new CustomerTransactionSumDto
            {
                BranchID = branch?.BranchID,
                BranchName = branch?.Name,
                LoyaltyScheme = scheme,
                LoyaltyPointValue = scheme.LoyaltyPointValue ?? 0,
                LoyaltyPointsPerCurrencyUnit = scheme.LoyaltyPointsPerCurrencyUnit ?? 0
            };
        }
    }
}
