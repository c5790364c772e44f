/*
 * Maps a row of C_Customers: a customer's identity, login and profile details, loyalty and spend
 * totals, and one-time-code fields. Navigations link the customer to a country, a system,
 * addresses, phone numbers, point transactions, previous orders, password reset codes and payment
 * gateway records. Several properties are marked NotMapped and are filled in memory for the
 * caller's use; they are never saved or loaded with the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.Models
{
    [Table("C_Customers")]
    public class Customer : SyncBaseModel
    {
        /// <summary>
        /// Starts five collections empty so rows can be added to a new customer;
        /// CustomerPasswordResetCodes is not set here and stays null until assigned or loaded.
        /// </summary>
        public Customer()
        {
            CustomerAddresses = new HashSet<CustomerAddress>();
            CustomerPhoneNumbers = new HashSet<CustomerPhoneNumber>();
            CustomerPointTransactions = new HashSet<CustomerPointTransaction>();
            PreviousOrders = new HashSet<PreviousOrder>();
            PaymentGatewayCustomers = new HashSet<PaymentGatewayCustomer>();
        }

        [Key]
        public int CustomerID { get; set; }

        public byte CountryID { get; set; }

        [Required]
        [StringLength(50)]
        public string FirstName { get; set; }

        [Required]
        [StringLength(50)]
        public string LastName { get; set; }

        [Required]
        [StringLength(200)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// A date column keeps only the day, so any time of day is dropped when saved.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? DateOfBirth { get; set; }

        [StringLength(250)]
        public string Password { get; set; }

        [StringLength(150)]
        public string ProfilePicturePath { get; set; }

        public Guid? ProfilePictureStreamId { get; set; }


        
        public Guid? AdminCompanyID { get; set; }

        public int? RalbeFenCustomerID { get; set; }

        public byte? Gender { get; set; }

        public DateTime? CreateDateTime { get; set; }
        public bool? IsDeleted { get; set; }

        [ForeignKey("CountryID")]
        [InverseProperty("Customers")]
        public virtual Country Country { get; set; }

        [ForeignKey("SystemID")]
        [InverseProperty("Customers")]
        public virtual PosSystem System { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<CustomerAddress> CustomerAddresses { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<CustomerPasswordResetCodes> CustomerPasswordResetCodes { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<CustomerPhoneNumber> CustomerPhoneNumbers { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<CustomerPointTransaction> CustomerPointTransactions { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<PreviousOrder> PreviousOrders { get; set; }


        
        /// <summary>
        /// Has no InverseProperty, so the relationship to the gateway records is matched by
        /// convention.
        /// </summary>
        public virtual ICollection<PaymentGatewayCustomer> PaymentGatewayCustomers { get; set; }
        public bool? IsShareInfo { get; set; }

        public bool DetailsConfirmed { get; set; }

        public DateTime? LastOrderDate { get; set; }

        public int? DefaultBranchId { get; set; }

        public int? NumberOfVisits { get; set; }

        public decimal? TotalSpend { get; set; }

        public decimal? AverageSpend { get; set; }

        public decimal? PointsBalance { get; set; }

        public decimal? PointsSpend { get; set; }

        /// <summary>
        /// These NotMapped values exist only on the loaded instance and must be filled again each
        /// time a customer is read.
        /// </summary>
        [NotMapped]
        public bool IsVerificationRequired { get; set; }

        [NotMapped]
        public RegistrationConfirmationMethod RegistrationConfirmationMethod { get; set; }

        [NotMapped]
        public int LastOrderDays { get; set; }

        [NotMapped]
        public bool IsClientHaveVoucher { get; set; }


        [NotMapped]
        public bool IsCustomerGotVoucherToday { get; set; }

        public string? ReferFriendCode { get; set; }

        /// <summary>
        /// An int drops leading zeros, so a code entered as 012345 is stored as 12345.
        /// </summary>
        public int? OTP { get; set; }
        
        /// <summary>
        /// Stored with the code so a check can compare it with the current time.
        /// </summary>
        public DateTime? OtpExpireDate { get; set; }
    }
}
