// Stand-in for the product's backend REST API: customers' sign-in, profiles, notifications and saved addresses.
using AutoMapper;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Customers/CustomerSignIn (a LoginDto body; a customer token, 404 when the email or password
    /// is wrong), Customers/GetSignedInCustomer (an AuthResponse body) and
    /// Customers/GetPersonalDetail?customerId= (the profile; 404 when unknown),
    /// Customers/CountUnreadNotifications?customerId=, Customers/GetCustomerAddresses?customerId=
    /// (archived ones too) and Customers/PostCustomerAddress (a CustomerAddress body; adds it when
    /// AddressID is 0, else updates it).
    /// </summary>
    public static class CustomerEndpoints
    {
        public static void MapCustomerEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Customers/CustomerSignIn", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var login = await StubJson.ReadAsync<LoginDto>(request);
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, login?.Email, null);
                    if (customer == null || !StubStore.PasswordMatches(login.Password, customer.Password))
                        return Results.NotFound();
                    return StubJson.Reply(store.IssueCustomerToken(customer.CustomerID));
                }
            });

            system.MapPost("/Customers/GetSignedInCustomer", async (int systemId, HttpRequest request, StubStore store, IMapper mapper) =>
            {
                var token = await StubJson.ReadAsync<AuthResponse>(request);
                lock (store)
                {
                    var signedIn = store.CustomerTokens.FirstOrDefault(t => t.AccessToken == token?.access_token && t.ExpiresUtc > DateTime.UtcNow);
                    var customer = signedIn == null ? null : store.FindCustomer(systemId, signedIn.CustomerID);
                    return customer == null ? Results.NotFound() : StubJson.Reply(PersonalDetails(store, mapper, customer));
                }
            });

            system.MapGet("/Customers/GetPersonalDetail", (int systemId, int customerId, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, customerId);
                    return customer == null ? Results.NotFound() : StubJson.Reply(PersonalDetails(store, mapper, customer));
                }
            });

            system.MapGet("/Customers/CountUnreadNotifications", (int systemId, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Notifications.Count(n => n.SystemID == systemId && n.CustomerID == customerId && !n.IsRead));
                }
            });

            system.MapGet("/Customers/GetCustomerAddresses", (int systemId, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Addresses(store, systemId, customerId));
                }
            });

            system.MapPost("/Customers/PostCustomerAddress", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<CustomerAddress>(request);
                if (sent?.Address == null)
                    return Results.BadRequest();
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, sent.CustomerID);
                    if (customer == null)
                        return Results.NotFound();
                    var stored = sent.AddressID == 0
                        ? AddAddress(store, customer, sent.Address.CountryID)
                        : store.CustomerAddresses.FirstOrDefault(a => a.SystemID == systemId && a.CustomerID == customer.CustomerID && a.AddressID == sent.AddressID);
                    if (stored == null)
                        return Results.NotFound();
                    var address = store.Addresses.First(a => a.AddressID == stored.AddressID);
                    address.Line1 = sent.Address.Line1;
                    address.Line2 = sent.Address.Line2;
                    address.Line3 = sent.Address.Line3;
                    address.TownCity = sent.Address.TownCity;
                    address.County = sent.Address.County;
                    address.Postcode = sent.Address.Postcode;
                    stored.Name = sent.Name;
                    stored.IsBilling = sent.IsBilling;
                    stored.IsPrimaryLocation = sent.IsPrimaryLocation;
                    stored.IsArchived = sent.IsArchived;
                    if (stored.IsPrimaryLocation)
                    {
                        // A customer has one primary address.
                        foreach (var other in store.CustomerAddresses.Where(a => a.CustomerID == stored.CustomerID && a != stored))
                            other.IsPrimaryLocation = false;
                    }
                    return StubJson.Reply(Addresses(store, systemId, stored.CustomerID).First(a => a.AddressID == stored.AddressID));
                }
            });
        }

        /// <summary>
        /// The customer's profile: phone numbers, unarchived addresses and point transactions
        /// mapped with the client's own profile.
        /// </summary>
        internal static PersonalDetailsUIModel PersonalDetails(StubStore store, IMapper mapper, Customer stored)
        {
            var customer = StubJson.Clone(stored);
            customer.CustomerPhoneNumbers = store.CustomerPhoneNumbers.Where(p => p.CustomerID == stored.CustomerID).ToList();
            customer.CustomerAddresses = Addresses(store, stored.SystemID, stored.CustomerID).Where(a => a.IsArchived != true).ToList();
            customer.CustomerPointTransactions = store.CustomerPointTransactions.Where(t => t.CustomerID == stored.CustomerID).Select(t =>
            {
                var transaction = StubJson.Clone(t);
                transaction.Branch = store.Branches.FirstOrDefault(b => b.BranchID == t.BranchID);
                return transaction;
            }).ToList();
            return mapper.Map<PersonalDetailsUIModel>(customer);
        }

        /// <summary>
        /// Copies of the customer's addresses, each with its address and that address's country.
        /// </summary>
        private static List<CustomerAddress> Addresses(StubStore store, int systemId, int customerId)
        {
            return store.CustomerAddresses.Where(a => a.SystemID == systemId && a.CustomerID == customerId).Select(stored =>
            {
                var customerAddress = StubJson.Clone(stored);
                customerAddress.Address = StubJson.Clone(store.Addresses.First(a => a.AddressID == stored.AddressID));
                customerAddress.Address.Country = store.Countries.FirstOrDefault(c => c.CountryID == customerAddress.Address.CountryID);
                return customerAddress;
            }).ToList();
        }

        /// <summary>
        /// Stores a new address, in the customer's country unless another is named, and links it
        /// to the customer; the caller fills in the details.
        /// </summary>
        private static CustomerAddress AddAddress(StubStore store, Customer customer, byte countryId)
        {
            var address = new Address
            {
                AddressID = StubStore.NextId(store.Addresses, a => a.AddressID),
                SystemID = customer.SystemID,
                CountryID = countryId != 0 ? countryId : customer.CountryID
            };
            store.Addresses.Add(address);
            var customerAddress = new CustomerAddress { SystemID = customer.SystemID, CustomerID = customer.CustomerID, AddressID = address.AddressID };
            store.CustomerAddresses.Add(customerAddress);
            return customerAddress;
        }
    }
}
