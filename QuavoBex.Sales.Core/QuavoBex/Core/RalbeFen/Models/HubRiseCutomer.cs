using System;
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    /// <summary>
    /// A customer as the ordering hub stores them.
    /// </summary>
    public class HubRiseCutomer
    {
        public int CustomerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public byte[] Password { get; set; }
        public string Telephone { get; set; }
        public string Username { get; set; }
        public bool? IsShareInfo { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public Guid ClientUD { get; set; }
    }

    public class HubRiseCutomerAddress
    {
        public int AddressID { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressName { get; set; }
        public string Postcode { get; set; }
        public string TownOrCity { get; set; }
        public bool IsBillingAddress { get; set; }
        public bool Archived { get; set; }
        public bool IsPrimary { get; set; }
    }

    /// <summary>
    /// Sign-in details sent to the hub: the customer's username (their email address, as in
    /// HubRiseCutomer.Username) and password, which goes as bytes.
    /// </summary>
    public class Credentials
    {
        public string ClientID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public byte[] PasswordEncrypted { get; set; }
    }

    /// <summary>
    /// A customer's address as the hub lists it.
    /// </summary>
    public class CutomerAddressModel
    {
        public int AddressID { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string TownOrCity { get; set; }
        public string Postcode { get; set; }
    }
}
