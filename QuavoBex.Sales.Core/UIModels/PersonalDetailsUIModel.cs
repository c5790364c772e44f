/*
 * Gathers a customer's profile for viewing and editing: names, contact data with validation
 * attributes, loyalty balances, addresses, payment cards, phone numbers, point transactions and
 * per-branch totals. Three computed properties read CustomerPointTransactionsInBranches:
 * HasLoyaltyInDifferentBranchs, LoyaltyBranchName, which depends on it, and
 * NoLoyaltyBalanceOrEarned. A null or empty branch collection counts as having no branch loyalty,
 * so these properties can be read before the collection is filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using QuavoBex.Sales.Core.Dtos;

namespace QuavoBex.Sales.Core.UIModels
{
    public class PersonalDetailsUIModel
    {
        public int CustomerID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// With AllowEmptyStrings set to false, the Required checks in this class reject null,
        /// empty and whitespace-only text.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "FirstName is required")]
        public string FirstName { get; set; }

        [Required(AllowEmptyStrings = false, ErrorMessage = "LastName is required")]
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// The email must be non-empty and also have a shape that EmailAddressAttribute accepts.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Email is required")]
        [EmailAddress]
        public string Email { get; set; }
        public string Code { get; set; }
        public string CodeIndex { get; set; }

        /// <summary>
        /// The number must be non-empty, pass the Phone check, and match the regular expression of
        /// digits only; for example, "12345" passes while "123 45" fails because of the space.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Number is required")]
        [DataType(DataType.PhoneNumber)]
        [Phone]
        [RegularExpression("^\\d+$", ErrorMessage = "Phone number is not in correct format")]
        public string Number { get; set; }
        public string Phone { get; set; }
        public string ProfilePicturePath { get; set; }
        public decimal Points { get; set; }
        public int Stamps { get; set; }
        public DateTime? CreateDateTime { get; set; }
        public byte? Gender { get; set; }
        public List<PersonalDetailsLocationItemUIModel> LocationItems { get; set; }
        public List<PersonalDetailsPaymentItemUIModel> PaymentItems { get; set; }
        public ICollection<PersonalDetailsPhoneNumberUIModel> CustomerPhoneNumbers { get; set; }
        public ICollection<PersonalDetailsPointTransactionUIModel> CustomerPointTransactions { get; set; }
        public ICollection<CustomerTransactionSumDto> CustomerPointTransactionsInBranches { get; set; }
        public int? RalbeFenCustomerID { get; set; }
        /// <summary>
        /// Gets the country ID for international dialing code.
        /// Gets the country, into which this customer has chosen.
        /// </summary>
        public int CountryID { get; set; }
        /// <summary>
        /// Gets or sets whether customer chooses to receive/not receive information about offers and news.
        /// </summary>
        public bool? IsShareInfo { get; set; }
        public bool IsVerified { get; set; }
        public bool IsVerificationRequired { get; set; }
        public string LoyaltyBranchName 
        {
            get {
                // Only the first branch total is read, so with several branches the name comes
                // from whichever entry the collection yields first. It is an empty string when
                // HasLoyaltyInDifferentBranchs is false, which also covers a null collection.
                return HasLoyaltyInDifferentBranchs
                    ? CustomerPointTransactionsInBranches.FirstOrDefault().BranchName
                    : "";
            }
        }

        public bool HasLoyaltyInDifferentBranchs 
        { 
            get {
                if (CustomerPointTransactionsInBranches != null)
                {
                    // More than one branch entry is enough on its own. A single entry counts only
                    // if its BranchID is above zero; for example, one entry with BranchID 0 gives
                    // false.
                    if (CustomerPointTransactionsInBranches.Count > 1)
                    { return true; }
                    else
                    {
                        return CustomerPointTransactionsInBranches.Any(cpt => cpt.BranchID > 0);
                    }
                }

                return false;
            }
        }

        public Classes.RegistrationConfirmationMethod RegistrationConfirmationMethod { get; set; }

        public bool NoLoyaltyBalanceOrEarned 
        {
            get {
                // A null or empty collection means nothing was earned, so the result is true.
                // Otherwise it is true only when both the point sum and the stamp sum across all
                // branches are zero; for example, 0 points with 2 stamps gives false.
                if (CustomerPointTransactionsInBranches != null && CustomerPointTransactionsInBranches.Count > 0)
                {
                    //point=0,stamp=0
                    if(CustomerPointTransactionsInBranches.Sum(pts => pts.PointSum) == 0)
                    {
                        return  CustomerPointTransactionsInBranches.Sum(pts => pts.StampSum) == 0;
                    }

                    return false;
                }

                return true;
            }
        }

        public string ReferFriendCode { get; set; }
    }
}
