/*
 * Reports a branch's opening times for today, with flags for being open now, rejecting orders and
 * ordering ahead.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class BranchTodayActiveTimesResults
    {
        public string OpeningTimes { get; set; }
        public bool IsEnabledNow { get; set; }
        public bool SystemCanReject { get; set; }
        public bool SystemCanOrderAhead { get; set; }
    }
}
