// Stand-in for the product's backend REST API: the in-memory store behind it, seeded from seed.json.
using System.Security.Cryptography;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub
{
    /// <summary>
    /// The stand-in backend's data: the seeded tables of the demo system and what callers have sent
    /// since start. The seed file has the same shape as this class. Handlers lock the store while
    /// they read or change it.
    /// </summary>
    public partial class StubStore
    {
        /// <summary>
        /// How long an issued bearer token is accepted.
        /// </summary>
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

        /// <summary>
        /// PBKDF2 rounds for customer passwords.
        /// </summary>
        public const int PasswordIterations = 100000;

        public List<StubClient> Clients { get; set; } = new List<StubClient>();
        public List<PosSystem> Systems { get; set; } = new List<PosSystem>();
        public List<S_Languages> Languages { get; set; } = new List<S_Languages>();
        public List<Currency> Currencies { get; set; } = new List<Currency>();
        public List<Country> Countries { get; set; } = new List<Country>();
        public List<SystemsCountries> SystemsCountries { get; set; } = new List<SystemsCountries>();
        public List<Address> Addresses { get; set; } = new List<Address>();
        public List<Branch> Branches { get; set; } = new List<Branch>();
        public List<BranchPhoneNumber> BranchPhoneNumbers { get; set; } = new List<BranchPhoneNumber>();
        public List<SalesChannel> SalesChannels { get; set; } = new List<SalesChannel>();
        public List<BranchMenu> BranchMenus { get; set; } = new List<BranchMenu>();
        public List<MenuActiveTime> MenuActiveTimes { get; set; } = new List<MenuActiveTime>();
        public List<Menu> Menus { get; set; } = new List<Menu>();
        public List<MenuCategory> MenuCategories { get; set; } = new List<MenuCategory>();
        public List<Product> Products { get; set; } = new List<Product>();
        public List<ProductVariant> ProductVariants { get; set; } = new List<ProductVariant>();
        public List<MenuItem> MenuItems { get; set; } = new List<MenuItem>();
        public List<S_TextResources> TextResources { get; set; } = new List<S_TextResources>();
        public List<CustomerInfoItem> CustomerInfoItems { get; set; } = new List<CustomerInfoItem>();
        public List<Setting> Settings { get; set; } = new List<Setting>();
        public List<LoyaltyScheme> LoyaltySchemes { get; set; } = new List<LoyaltyScheme>();
        public List<VouchersMgmt> Vouchers { get; set; } = new List<VouchersMgmt>();
        public List<CountryDialingCode> CountryDialingCodes { get; set; } = new List<CountryDialingCode>();
        public List<S_Faqs> Faqs { get; set; } = new List<S_Faqs>();

        /// <summary>
        /// Customers; Password holds only the salted hash made by HashPassword.
        /// </summary>
        public List<Customer> Customers { get; set; } = new List<Customer>();
        public List<CustomerPhoneNumber> CustomerPhoneNumbers { get; set; } = new List<CustomerPhoneNumber>();

        /// <summary>
        /// Customers' saved addresses; the addresses themselves are in Addresses.
        /// </summary>
        public List<CustomerAddress> CustomerAddresses { get; set; } = new List<CustomerAddress>();
        public List<CustomerPointTransaction> CustomerPointTransactions { get; set; } = new List<CustomerPointTransaction>();
        public List<CustomerNotification> Notifications { get; set; } = new List<CustomerNotification>();

        /// <summary>
        /// Postcodes with their addresses and coordinates, in the postcode service's reply shape.
        /// </summary>
        public List<getAddressResponse> Postcodes { get; set; } = new List<getAddressResponse>();

        public List<IssuedToken> Tokens { get; set; } = new List<IssuedToken>();
        public List<WebStorage> WebStorageItems { get; set; } = new List<WebStorage>();
        public List<Error> Errors { get; set; } = new List<Error>();
        public List<Event> Events { get; set; } = new List<Event>();
        public List<OutboxMessage> Outbox { get; set; } = new List<OutboxMessage>();
        public List<CustomerToken> CustomerTokens { get; set; } = new List<CustomerToken>();

        /// <summary>
        /// The 5-character codes sent to customers who forgot their password.
        /// </summary>
        public List<CustomerPasswordResetCodes> PasswordResetCodes { get; set; } = new List<CustomerPasswordResetCodes>();

        /// <summary>
        /// The one-time codes a checked reset code is exchanged for, which allow the new password.
        /// </summary>
        public List<CustomerPasswordResetCodes> NewPasswordCodes { get; set; } = new List<CustomerPasswordResetCodes>();
        public List<VerificationCode> VerificationCodes { get; set; } = new List<VerificationCode>();

        /// <summary>
        /// Reads a store from a seed file.
        /// </summary>
        public static StubStore Load(string seedPath)
        {
            return JsonConvert.DeserializeObject<StubStore>(File.ReadAllText(seedPath), StubJson.Settings);
        }

        /// <summary>
        /// Issues a random opaque bearer token to a client and keeps it until it expires. Its dot
        /// keeps it from reading as Base64, since the back office first tries to decrypt the
        /// token it gets.
        /// </summary>
        public IssuedToken IssueToken(string clientId, string scope)
        {
            var token = new IssuedToken
            {
                AccessToken = "at." + Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
                ClientId = clientId,
                Scope = scope,
                ExpiresUtc = DateTime.UtcNow.Add(TokenLifetime)
            };
            lock (this)
            {
                Tokens.RemoveAll(t => t.ExpiresUtc <= DateTime.UtcNow);
                Tokens.Add(token);
            }
            return token;
        }

        /// <summary>
        /// True when the token was issued here and has not expired or been revoked.
        /// </summary>
        public bool IsTokenValid(string accessToken)
        {
            lock (this)
            {
                return Tokens.Any(t => t.AccessToken == accessToken && t.ExpiresUtc > DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Revokes every issued token, so callers must ask for new ones.
        /// </summary>
        public void RevokeTokens()
        {
            lock (this)
            {
                Tokens.Clear();
            }
        }

        /// <summary>
        /// "Sends" an email or SMS: no mail or SMS provider is here, so the message is put in the
        /// outbox that GET /outbox lists and is printed to the console.
        /// </summary>
        public OutboxMessage SendMessage(string recipient, string channel, string subject, string body)
        {
            OutboxMessage message;
            lock (this)
            {
                message = new OutboxMessage
                {
                    MessageID = Outbox.Count + 1,
                    Recipient = recipient,
                    Channel = channel,
                    Subject = subject,
                    Body = body,
                    SentUtc = DateTime.UtcNow
                };
                Outbox.Add(message);
            }
            Console.WriteLine($"[outbox] {message.Channel} to {message.Recipient}: {message.Subject}\n{message.Body}");
            return message;
        }

        /// <summary>
        /// Records a message sent to a customer through the app. The caller holds the lock.
        /// </summary>
        public void Notify(int systemId, int customerId, string title, string body)
        {
            Notifications.Add(new CustomerNotification { NotificationID = NextId(Notifications, n => n.NotificationID), SystemID = systemId, CustomerID = customerId, Title = title, Body = body, SentUtc = DateTime.UtcNow });
        }

        /// <summary>
        /// Issues a random customer token, as CustomerSignIn gives it, and keeps it until it expires.
        /// </summary>
        public AuthResponse IssueCustomerToken(int customerId)
        {
            var token = new CustomerToken
            {
                AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
                CustomerID = customerId,
                ExpiresUtc = DateTime.UtcNow.Add(TokenLifetime)
            };
            lock (this)
            {
                CustomerTokens.RemoveAll(t => t.ExpiresUtc <= DateTime.UtcNow);
                CustomerTokens.Add(token);
            }
            return Bearer(token.AccessToken);
        }

        /// <summary>
        /// The reply that hands out a bearer token, valid for TokenLifetime.
        /// </summary>
        public static AuthResponse Bearer(string accessToken)
        {
            return new AuthResponse { access_token = accessToken, token_type = "Bearer", expires_in = (int)TokenLifetime.TotalSeconds };
        }

        /// <summary>
        /// A salted PBKDF2 hash of a password: "iterations.salt.hash", both in Base64.
        /// </summary>
        public static string HashPassword(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, PasswordIterations, HashAlgorithmName.SHA256, 32);
            return $"{PasswordIterations}.{Convert.ToBase64String(salt)}.{Convert.ToBase64String(hash)}";
        }

        /// <summary>
        /// True when the password gives the stored hash.
        /// </summary>
        public static bool PasswordMatches(string password, string storedHash)
        {
            var parts = storedHash?.Split('.');
            if (parts?.Length != 3 || password == null)
                return false;
            var expected = Convert.FromBase64String(parts[2]);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(parts[1]), int.Parse(parts[0]), HashAlgorithmName.SHA256, expected.Length);
            return CryptographicOperations.FixedTimeEquals(hash, expected);
        }

        /// <summary>
        /// A random code of five digits and upper-case letters, as sent by email or SMS.
        /// </summary>
        public static string NewCode()
        {
            return RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 5);
        }

        /// <summary>
        /// The system's row for a country, or its first country's row when none is named.
        /// </summary>
        public SystemsCountries SystemCountry(int systemId, byte? countryId = null)
        {
            return SystemsCountries.Where(sc => sc.SystemID == systemId && (countryId == null || sc.CountryID == countryId)).OrderBy(sc => sc.CountryID).FirstOrDefault();
        }

        /// <summary>
        /// The currency of a country, or null.
        /// </summary>
        public Currency CountryCurrency(byte? countryId)
        {
            var currencyId = Countries.FirstOrDefault(c => c.CountryID == countryId)?.CurrencyID;
            return Currencies.FirstOrDefault(c => c.CurrencyID == currencyId);
        }

        /// <summary>
        /// The system's customer of an id, or null.
        /// </summary>
        public Customer FindCustomer(int systemId, int customerId)
        {
            return Customers.FirstOrDefault(c => c.SystemID == systemId && c.CustomerID == customerId && c.IsDeleted != true);
        }

        /// <summary>
        /// The system's customer with the email address (any case) or else the phone number, or
        /// null. A phone number matches with or without its dialling code and leading zero, so
        /// "+44 7700 900123", "+4407700900123" and "07700900123" are the same number.
        /// </summary>
        public Customer FindCustomer(int systemId, string email, string phone)
        {
            var customers = Customers.Where(c => c.SystemID == systemId && c.IsDeleted != true);
            if (!string.IsNullOrWhiteSpace(email))
                return customers.FirstOrDefault(c => string.Equals(c.EmailAddress, email.Trim(), StringComparison.OrdinalIgnoreCase));
            var digits = Digits(phone);
            if (digits.Length == 0)
                return null;
            return customers.FirstOrDefault(c => CustomerPhoneNumbers.Any(p => p.CustomerID == c.CustomerID && SameNumber(digits, Digits(p.Code), Digits(p.Number).TrimStart('0'))));
        }

        /// <summary>
        /// The digits of a phone number, e.g. "+44 7700-900123" gives "447700900123".
        /// </summary>
        public static string Digits(string phone)
        {
            return string.Concat((phone ?? "").Where(char.IsDigit));
        }

        private static bool SameNumber(string digits, string code, string number)
        {
            return digits.TrimStart('0') == number || (digits.StartsWith(code) && digits.Substring(code.Length).TrimStart('0') == number);
        }

        /// <summary>
        /// The system's text resource of a key in a language, or null.
        /// </summary>
        public S_TextResources TextResource(int systemId, string key, int languageId)
        {
            return TextResources.FirstOrDefault(r => r.SystemID == systemId && r.Key == key && r.LanguageID == languageId);
        }
    }

    /// <summary>
    /// A client that may ask for tokens with its id and secret.
    /// </summary>
    public class StubClient
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    /// <summary>
    /// A bearer token issued by the token endpoint.
    /// </summary>
    public class IssuedToken
    {
        public string AccessToken { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public DateTime ExpiresUtc { get; set; }
    }

    /// <summary>
    /// A customer's sign-in token, given by CustomerSignIn.
    /// </summary>
    public class CustomerToken
    {
        public string AccessToken { get; set; }
        public int CustomerID { get; set; }
        public DateTime ExpiresUtc { get; set; }
    }

    /// <summary>
    /// A verification code sent to an email address or phone number, which need not belong to a
    /// customer yet.
    /// </summary>
    public class VerificationCode
    {
        /// <summary>
        /// The email address in lower case, or the phone number's digits.
        /// </summary>
        public string Recipient { get; set; }
        public string Code { get; set; }
        public DateTime ExpiresUtc { get; set; }
    }

    /// <summary>
    /// A message sent to a customer through the app.
    /// </summary>
    public class CustomerNotification
    {
        public int NotificationID { get; set; }
        public int SystemID { get; set; }
        public int CustomerID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime SentUtc { get; set; }
        public bool IsRead { get; set; }
    }

    /// <summary>
    /// An email or SMS "sent" by the backend.
    /// </summary>
    public class OutboxMessage
    {
        public int MessageID { get; set; }
        public string Recipient { get; set; }

        /// <summary>
        /// "email" or "sms".
        /// </summary>
        public string Channel { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime SentUtc { get; set; }
    }
}
