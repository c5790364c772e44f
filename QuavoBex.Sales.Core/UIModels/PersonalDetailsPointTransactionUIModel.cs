/*
 * One loyalty transaction for a customer: an optional branch, time, points, payment and order
 * amounts, a stamp count, and the name of whoever modified it.
 */
using System;

namespace QuavoBex.Sales.Core.UIModels
{
    public class PersonalDetailsPointTransactionUIModel
    {
        public int CustomerPointTrasactionID { get; set; }
        public int? BranchID { get; set; }
        public string BranchName { get; set; }
        public DateTime? TrasactionTime { get; set; }
        public decimal? Points { get; set; }
        public int Stamps { get; set; }
        public decimal? OrderTransactionAmount { get; set; }
        public decimal? LoyaltyPointPaymentAmount { get; set; }
        public string ModifiedByName { get; set; }
    }
}
