// Stand-in for the product's backend REST API: the in-memory store behind it, seeded from seed.json.
using System.Security.Cryptography;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub
{
    /// <summary>
    /// The stand-in backend's data: the seeded tables of the demo system and what callers have sent
    /// since start. The seed file has the same shape as this class. Handlers lock the store while
    /// they read or change it.
    /// </summary>
    public class StubStore
    {
        /// <summary>
        /// How long an issued bearer token is accepted.
        /// </summary>
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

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
        public List<Size> Sizes { get; set; } = new List<Size>();
        public List<Product> Products { get; set; } = new List<Product>();
        public List<ProductVariant> ProductVariants { get; set; } = new List<ProductVariant>();
        public List<MenuItem> MenuItems { get; set; } = new List<MenuItem>();
        public List<S_TextResources> TextResources { get; set; } = new List<S_TextResources>();
        public List<CustomerInfoItem> CustomerInfoItems { get; set; } = new List<CustomerInfoItem>();
        public List<Setting> Settings { get; set; } = new List<Setting>();
        public List<LoyaltyScheme> LoyaltySchemes { get; set; } = new List<LoyaltyScheme>();
        public List<VouchersMgmt> Vouchers { get; set; } = new List<VouchersMgmt>();

        /// <summary>
        /// Postcodes with their addresses and coordinates, in the postcode service's reply shape.
        /// </summary>
        public List<getAddressResponse> Postcodes { get; set; } = new List<getAddressResponse>();

        public List<IssuedToken> Tokens { get; set; } = new List<IssuedToken>();
        public List<WebStorage> WebStorageItems { get; set; } = new List<WebStorage>();
        public List<Error> Errors { get; set; } = new List<Error>();
        public List<Event> Events { get; set; } = new List<Event>();
        public List<OutboxMessage> Outbox { get; set; } = new List<OutboxMessage>();

        /// <summary>
        /// Reads a store from a seed file.
        /// </summary>
        public static StubStore Load(string seedPath)
        {
            return JsonConvert.DeserializeObject<StubStore>(File.ReadAllText(seedPath), StubJson.Settings);
        }

        /// <summary>
        /// Issues a random opaque bearer token to a client and keeps it until it expires.
        /// </summary>
        public IssuedToken IssueToken(string clientId, string scope)
        {
            var token = new IssuedToken
            {
                AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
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
        /// The system's row for a country, or its first country's row when none is named.
        /// </summary>
        public SystemsCountries SystemCountry(int systemId, byte? countryId = null)
        {
            return SystemsCountries.Where(sc => sc.SystemID == systemId && (countryId == null || sc.CountryID == countryId)).OrderBy(sc => sc.CountryID).FirstOrDefault();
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
