// Stand-in for the product's backend REST API: the back office's tables (its users, branch links, integrations, messaging and payment accounts, delivery prices, campaigns) and its helpers.
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using QuavoBex.Core.Models.Messaging;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        /// <summary>
        /// The key the back-office users' tokens are signed with and branch ids are encoded with;
        /// new at each start.
        /// </summary>
        private readonly byte[] _backOfficeKey = RandomNumberGenerator.GetBytes(32);

        /// <summary>
        /// Back-office users; Password holds only the salted hash made by HashPassword.
        /// </summary>
        public List<BackOfficeUser> BackOfficeUsers { get; set; } = new List<BackOfficeUser>();
        public List<BranchLink> BranchLinks { get; set; } = new List<BranchLink>();

        /// <summary>
        /// Integration settings; their branch-to-unit links are in IntegrationBranchUnitLinks.
        /// </summary>
        public List<IntegrationData> Integrations { get; set; } = new List<IntegrationData>();
        public List<IntegrationBranchUnitLinking> IntegrationBranchUnitLinks { get; set; } = new List<IntegrationBranchUnitLinking>();

        /// <summary>
        /// The units of each Airship account, as Airship lists them.
        /// </summary>
        public List<AirshipUnit> AirshipUnits { get; set; } = new List<AirshipUnit>();
        public List<EmailAccount> EmailAccounts { get; set; } = new List<EmailAccount>();
        public List<SmsAccount> SmsAccounts { get; set; } = new List<SmsAccount>();
        public List<MDeliveryRadiusPricing> DeliveryRadiusPrices { get; set; } = new List<MDeliveryRadiusPricing>();

        /// <summary>
        /// Campaigns, each with its filters and messages.
        /// </summary>
        public List<Campaign> Campaigns { get; set; } = new List<Campaign>();

        /// <summary>
        /// Devices with the app that no customer has signed in on.
        /// </summary>
        public List<AnonymousDevice> AnonymousDevices { get; set; } = new List<AnonymousDevice>();

        /// <summary>
        /// A JWT for a back-office user, signed with HS256, whose claims are strings: id, system_id
        /// (none for a super admin), role, name and email.
        /// </summary>
        public string BackOfficeToken(BackOfficeUser user)
        {
            var claims = new Dictionary<string, string> { ["id"] = user.UserID.ToString(), ["role"] = user.Role, ["name"] = user.Name, ["email"] = user.Email };
            if (user.SystemID != null)
                claims["system_id"] = user.SystemID.ToString();
            var unsigned = Base64Url(new { alg = "HS256", typ = "JWT" }) + "." + Base64Url(claims);
            return unsigned + "." + WebEncoders.Base64UrlEncode(HMACSHA256.HashData(_backOfficeKey, Encoding.UTF8.GetBytes(unsigned)));
        }

        /// <summary>
        /// The text the back office carries in its addresses for a branch it manages: the id and
        /// its signature, so only ids this backend gave out decode.
        /// </summary>
        public string EncodeBranch(int branchId)
        {
            var id = BitConverter.GetBytes(branchId);
            return WebEncoders.Base64UrlEncode(id.Concat(HMACSHA256.HashData(_backOfficeKey, id).Take(12)).ToArray());
        }

        /// <summary>
        /// The branch id in a text made by EncodeBranch, or null.
        /// </summary>
        public int? DecodeBranch(string text)
        {
            try
            {
                var bytes = WebEncoders.Base64UrlDecode(text ?? "");
                return bytes.Length > 4 && EncodeBranch(BitConverter.ToInt32(bytes, 0)) == text ? BitConverter.ToInt32(bytes, 0) : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// The next free id of a table: one more than the largest.
        /// </summary>
        public static int NextId<T>(IEnumerable<T> rows, Func<T, int> id)
        {
            return rows.Select(id).DefaultIfEmpty().Max() + 1;
        }

        private static string Base64Url(object value)
        {
            return WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }
    }

    /// <summary>
    /// A back-office user: a super admin (no SystemID) or an admin of one system.
    /// </summary>
    public class BackOfficeUser
    {
        public int UserID { get; set; }
        public int? SystemID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// "superadmin" or "admin".
        /// </summary>
        public string Role { get; set; }
        public string Password { get; set; }
    }

    public class AirshipUnit : UnitDataItem
    {
        public int AccountID { get; set; }
    }

    public class AnonymousDevice
    {
        public string DeviceID { get; set; }
        public int SystemID { get; set; }
        public byte CountryID { get; set; }

        /// <summary>
        /// The titles of the push notifications sent to the device.
        /// </summary>
        public List<string> Notifications { get; set; } = new List<string>();
    }
}
