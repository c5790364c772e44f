/*
 * Describes a customer for listing and editing: identity and contact details, profile and payment
 * references, spending summaries, marketing consent, and related addresses, phone numbers, point
 * transactions and past orders.
 */
using QuavoBex.Sales.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class DefaultCustomerDto : BaseDto
    {
        public int CustomerID { get; set; }
        public byte CountryID { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string EmailAddress { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string ProfilePicturePath { get; set; }
        public string StripeCustomerID { get; set; }
        public bool Checked { get; set; }
        public int? RalbeFenCustomerID { get; set; }
        public DateTime? CreateDateTime { get; set; }

        /// <summary>
        /// Spend, loyalty and visit figures are carried as strings, so callers must parse them
        /// before doing arithmetic.
        /// </summary>
        public string TotalSpend { get; set; }
        public string AverageSpend { get; set; }
        public string LoyaltySpend { get; set; }
        public string CurrentLoyalty { get; set; }
        public string NumberOfVisit { get; set; }
        public string BranchName { get; set; }
        public string ErrorMsg { get; set; }
        /// <summary>
        /// Nullable, so consent can be unknown as well as yes or no.
        /// </summary>
        public bool? AllowReceivingMarketingMsgs { get; set; }

        /// <summary>
        /// These are virtual collections without initializers, so they are null unless filled;
        /// check before iterating.
        /// </summary>
        public virtual ICollection<CustomerAddress> CustomerAddresses { get; set; }
        public virtual ICollection<CustomerPhoneNumber> CustomerPhoneNumbers { get; set; }
        public virtual ICollection<CustomerPointTransaction> CustomerPointTransactions { get; set; }
        public virtual ICollection<PreviousOrder> PreviousOrders { get; set; }
    }
}
