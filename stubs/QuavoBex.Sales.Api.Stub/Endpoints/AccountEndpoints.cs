// Stand-in for the product's backend REST API: customers register, change their details and delete their account.
using AutoMapper;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Customers/RegisterCustomer (a Customer body with its password and phone number; false and
    /// the reason when the email address or mobile number is in use), Customers/UpdateCustomer (an
    /// UpdateCustomerDto body; the profile, 404 when unknown) and Customers/DeleteCustomer?customerId=
    /// (marks the customer deleted and ends their sign-ins).
    /// </summary>
    public static class AccountEndpoints
    {
        public static void MapAccountEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Customers/RegisterCustomer", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<Customer>(request);
                var phone = sent?.CustomerPhoneNumbers?.FirstOrDefault();
                if (string.IsNullOrWhiteSpace(sent?.EmailAddress) || string.IsNullOrEmpty(sent.Password) || string.IsNullOrWhiteSpace(phone?.Number))
                    return StubJson.Reply(Tuple.Create(false, "Please give an email address, a mobile number and a password."));
                lock (store)
                {
                    if (store.FindCustomer(systemId, sent.EmailAddress, null) != null)
                        return StubJson.Reply(Tuple.Create(false, "An account with this email address already exists."));
                    var number = phone.Code + phone.Number;
                    if (store.FindCustomer(systemId, null, number) != null)
                        return StubJson.Reply(Tuple.Create(false, "An account with this mobile number already exists."));

                    var email = sent.EmailAddress.Trim();
                    var customer = new Customer
                    {
                        CustomerID = StubStore.NextId(store.Customers, c => c.CustomerID),
                        SystemID = systemId,
                        CountryID = sent.CountryID != 0 ? sent.CountryID : store.SystemCountry(systemId)?.CountryID ?? 0,
                        FirstName = sent.FirstName?.Trim(),
                        LastName = sent.LastName?.Trim(),
                        EmailAddress = email,
                        Password = StubStore.HashPassword(sent.Password),
                        IsShareInfo = sent.IsShareInfo,
                        RegistrationConfirmationMethod = sent.RegistrationConfirmationMethod,
                        IsVerificationRequired = store.Settings.Any(s => s.SystemId == systemId && s.SettingName == "IsVerificationRequired" && string.Equals(s.SettingValue, "true", StringComparison.OrdinalIgnoreCase)),
                        DetailsConfirmed = store.VerifiedRecipients.Contains(email.ToLowerInvariant()) || store.VerifiedRecipients.Contains(StubStore.Digits(number)),
                        CreateDateTime = DateTime.UtcNow,
                        IsDeleted = false
                    };
                    store.Customers.Add(customer);
                    store.CustomerPhoneNumbers.Add(new CustomerPhoneNumber
                    {
                        PhoneNumberID = StubStore.NextId(store.CustomerPhoneNumbers, p => p.PhoneNumberID),
                        SystemID = systemId,
                        CustomerID = customer.CustomerID,
                        PhoneNumberTypeID = 1,
                        Code = phone.Code,
                        Number = phone.Number.Trim()
                    });
                    return StubJson.Reply(Tuple.Create(true, "Your account has been created."));
                }
            });

            system.MapPost("/Customers/UpdateCustomer", async (int systemId, HttpRequest request, StubStore store, IMapper mapper) =>
            {
                var sent = await StubJson.ReadAsync<UpdateCustomerDto>(request);
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, sent?.CustomerID ?? 0);
                    if (customer == null)
                        return Results.NotFound();
                    mapper.Map(sent, customer);
                    return StubJson.Reply(CustomerEndpoints.PersonalDetails(store, mapper, customer));
                }
            });

            system.MapDelete("/Customers/DeleteCustomer", (int systemId, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, customerId);
                    if (customer == null)
                        return Results.NotFound();
                    customer.IsDeleted = true;
                    store.CustomerTokens.RemoveAll(t => t.CustomerID == customerId);
                    return Results.Ok();
                }
            });
        }
    }
}
