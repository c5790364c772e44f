// Stand-in for the product's backend REST API: customers' passwords, and the codes it sends to reset a password or verify an email address or phone number.
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Customers/SendPasswordResetCode, CheckResetCodeAndGenerateNewGuid?code=, ResetPassword,
    /// ChangePassword, ResendVerificationCode, ResendVerificationCodeExpiredInHours and
    /// CheckVerificationCode. Codes go out through StubStore.SendMessage. A VerificationData body
    /// names its phone number when it has no email address, or when it asks for SMS and has one.
    /// </summary>
    public static class PasswordEndpoints
    {
        private const string NoAddressMessage = "Please give an email address or a mobile number.";
        private static readonly TimeSpan ResetCodeLifetime = TimeSpan.FromMinutes(11);
        private static readonly TimeSpan NewPasswordCodeLifetime = TimeSpan.FromMinutes(10);
        private static readonly TimeSpan VerificationCodeLifetime = TimeSpan.FromSeconds(300);
        private static readonly TimeSpan LongVerificationCodeLifetime = TimeSpan.FromHours(24);

        public static void MapPasswordEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Customers/SendPasswordResetCode", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var data = await StubJson.ReadAsync<VerificationData>(request);
                lock (store)
                {
                    var bySms = BySms(data);
                    var customer = FindCustomer(store, systemId, data);
                    if (customer == null)
                        return StubJson.Reply(Tuple.Create(false, bySms ? "We could not find an account with that mobile number." : "We could not find an account with that email address."));

                    // Only the latest code of a customer is valid, and no two valid codes are the same.
                    store.PasswordResetCodes.RemoveAll(c => c.CustomerID == customer.CustomerID || c.ExpiryDate <= DateTime.UtcNow);
                    string code;
                    do
                    {
                        code = StubStore.NewCode();
                    }
                    while (store.PasswordResetCodes.Any(c => c.Code == code));
                    store.PasswordResetCodes.Add(new CustomerPasswordResetCodes { SystemID = systemId, CustomerID = customer.CustomerID, Code = code, ExpiryDate = DateTime.UtcNow.Add(ResetCodeLifetime) });
                    Send(store, data, "Your password reset code", $"Your code to reset your password is {code}. It is valid for {ResetCodeLifetime.TotalMinutes} minutes.");
                    return StubJson.Reply(Tuple.Create(true, "We have sent you a code."));
                }
            });

            // A wrong or expired code gives a reply without NewCode, which the client reads as "Code is not correct".
            system.MapGet("/Customers/CheckResetCodeAndGenerateNewGuid", (int systemId, string code, StubStore store) =>
            {
                lock (store)
                {
                    var found = store.PasswordResetCodes.FirstOrDefault(c => c.SystemID == systemId && string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase) && c.ExpiryDate > DateTime.UtcNow);
                    if (found == null)
                        return StubJson.Reply(new ResetCodeDto());
                    store.PasswordResetCodes.Remove(found);
                    var newCode = new CustomerPasswordResetCodes { SystemID = systemId, CustomerID = found.CustomerID, Code = Guid.NewGuid().ToString(), ExpiryDate = DateTime.UtcNow.Add(NewPasswordCodeLifetime) };
                    store.NewPasswordCodes.Add(newCode);
                    return StubJson.Reply(new ResetCodeDto { NewCode = newCode.Code });
                }
            });

            system.MapPost("/Customers/ResetPassword", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var reset = await StubJson.ReadAsync<ResetCodeDto>(request);
                lock (store)
                {
                    var found = store.NewPasswordCodes.FirstOrDefault(c => c.SystemID == systemId && c.Code == reset?.NewCode && c.ExpiryDate > DateTime.UtcNow);
                    var customer = found == null ? null : store.FindCustomer(systemId, found.CustomerID);
                    if (customer == null)
                        return StubJson.Reply(false);
                    store.NewPasswordCodes.Remove(found);
                    customer.Password = StubStore.HashPassword(reset.NewPassword);
                    return StubJson.Reply(true);
                }
            });

            system.MapPost("/Customers/ChangePassword", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var change = await StubJson.ReadAsync<ChangePasswordDto>(request);
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, change?.CustomerID ?? 0);
                    if (customer == null || !StubStore.PasswordMatches(change.CurrentPassword, customer.Password))
                        return StubJson.Reply(Tuple.Create(false, "The current password is not correct."));
                    customer.Password = StubStore.HashPassword(change.NewPassword);
                    return StubJson.Reply(Tuple.Create(true, "Your password has been changed."));
                }
            });

            system.MapPost("/Customers/ResendVerificationCode", async (HttpRequest request, StubStore store) =>
            {
                var data = await StubJson.ReadAsync<VerificationData>(request);
                lock (store)
                {
                    return StubJson.Reply(SendVerificationCode(store, data, VerificationCodeLifetime)
                        ? Tuple.Create(true, (ushort)VerificationCodeLifetime.TotalSeconds, "We have sent you a code.")
                        : Tuple.Create(false, (ushort)0, NoAddressMessage));
                }
            });

            system.MapPost("/Customers/ResendVerificationCodeExpiredInHours", async (HttpRequest request, StubStore store) =>
            {
                var data = await StubJson.ReadAsync<VerificationData>(request);
                lock (store)
                {
                    return StubJson.Reply(SendVerificationCode(store, data, LongVerificationCodeLifetime)
                        ? Tuple.Create(true, LongVerificationCodeLifetime.TotalHours, "We have sent you a code.")
                        : Tuple.Create(false, 0d, NoAddressMessage));
                }
            });

            system.MapPost("/Customers/CheckVerificationCode", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var data = await StubJson.ReadAsync<VerificationData>(request);
                lock (store)
                {
                    var recipient = Recipient(data);
                    var latest = store.VerificationCodes.FirstOrDefault(c => c.Recipient == recipient && c.ExpiresUtc > DateTime.UtcNow);
                    if (recipient.Length == 0 || latest == null || !string.Equals(latest.Code, data.Code?.Trim(), StringComparison.OrdinalIgnoreCase))
                        return StubJson.Reply(false);
                    var customer = FindCustomer(store, systemId, data);
                    if (customer != null)
                        customer.DetailsConfirmed = true;
                    if (!store.VerifiedRecipients.Contains(recipient))
                        store.VerifiedRecipients.Add(recipient);
                    return StubJson.Reply(true);
                }
            });
        }

        /// <summary>
        /// True when the code goes by SMS: there is no email address, or SMS is asked for and
        /// there is a phone number.
        /// </summary>
        private static bool BySms(VerificationData data)
        {
            return string.IsNullOrWhiteSpace(data?.CustomerEmail) || (data.VerifyMethod == RegistrationConfirmationMethod.Sms && !string.IsNullOrWhiteSpace(data.CustomerPhone));
        }

        /// <summary>
        /// The system's customer with the data's phone number when the code goes by SMS, else with
        /// its email address; or null.
        /// </summary>
        private static Customer FindCustomer(StubStore store, int systemId, VerificationData data)
        {
            return BySms(data) ? store.FindCustomer(systemId, null, data?.CustomerPhone) : store.FindCustomer(systemId, data.CustomerEmail, null);
        }

        /// <summary>
        /// The key a verification code is kept under: the email address in lower case or the phone
        /// number's digits; empty when neither is given.
        /// </summary>
        private static string Recipient(VerificationData data)
        {
            return BySms(data) ? StubStore.Digits(data?.CustomerPhone) : data.CustomerEmail.Trim().ToLowerInvariant();
        }

        /// <summary>
        /// Replaces the address's verification code with a new one and sends it; false when the
        /// data names no address.
        /// </summary>
        private static bool SendVerificationCode(StubStore store, VerificationData data, TimeSpan lifetime)
        {
            var recipient = Recipient(data);
            if (recipient.Length == 0)
                return false;
            var code = new VerificationCode { Recipient = recipient, Code = StubStore.NewCode(), ExpiresUtc = DateTime.UtcNow.Add(lifetime) };
            store.VerificationCodes.RemoveAll(c => c.Recipient == recipient || c.ExpiresUtc <= DateTime.UtcNow);
            store.VerificationCodes.Add(code);
            Send(store, data, "Your verification code", $"Your verification code is {code.Code}. It is valid until {code.ExpiresUtc:yyyy-MM-dd HH:mm} UTC.");
            return true;
        }

        /// <summary>
        /// Sends a message to the phone number by SMS or to the email address by email.
        /// </summary>
        private static void Send(StubStore store, VerificationData data, string subject, string body)
        {
            var bySms = BySms(data);
            store.SendMessage(bySms ? data.CustomerPhone.Trim() : data.CustomerEmail.Trim(), bySms ? "sms" : "email", subject, body);
        }
    }
}
