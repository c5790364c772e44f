/*
 * A flat customer record with names, email, birth date, an optional creation time, spend, loyalty
 * and visit figures, a nullable marketing consent flag and a branch name.
 */
using System;

namespace QuavoBex.Sales.Core.UIModels
{
    public class ExcelCustomer
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailAddress { get; set; }

        public DateTime DateOfBirth { get; set; }

        public DateTime? CreateDateTime { get; set; }

        /// <summary>
        /// The spend, loyalty and visit figures are strings, so any number formatting happens
        /// before they are set.
        /// </summary>
        public string TotalSpend { get; set; }

        public string AverageSpend { get; set; }

        public string LoyaltySpend { get; set; }

        public string CurrentLoyalty { get; set; }

        public string NumberOfVisit { get; set; }

        public bool? AllowReceivingMarketingMsgs { get; set; }

        public string BranchName { get; set; }
    }
}
