/*
 * Carries a branch's editable details: name, opening times, headquarters flags, country, address,
 * active state, payment and loyalty settings, and a removal service code. It also holds the
 * loyalty schemes and payment accounts offered as choices.
 */
using QuavoBex.Sales.Core.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class BranchOpeningTimeDto
    {
        public int SystemId { get; set; }
        public int BrachID { get; set; }
        /// <summary>
        /// Name is the only field marked Required here.
        /// </summary>
        [Required]
        public string Name { get; set; }
        public string OpeningTimes { get; set; }
        public bool IsHeadquaters { get; set; }
        public bool IsBranchesGotHeadQuaters { get; set; }
        public string CountryName { get; set; }
        public string Address { get; set; }
        public bool? Inactive { get; set; }
        public string StripeDestinationID { get; set; }
        public int? PaymentGatewayAccountID { get; set; }
        public int? LoyaltySchemeID { get; set; }
        public string RemoveServiceCode { get; set; }
        public List<LoyaltySchemeList> LoyaltySchemes { get; set; }
        public List<PaymentGatewayAccount> PaymentAccounts { get; set; }
    }
}
