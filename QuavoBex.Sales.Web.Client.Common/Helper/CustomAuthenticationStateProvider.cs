/*
 * Provides Blazor's authentication state from an encrypted token kept in local storage.
 * GetAuthenticationStateAsync reads the stored value, decrypts it through the security provider,
 * and turns the decrypted token's payload into claims with GetLoggedInUserClaims. StateChanged
 * recomputes the state and pushes it to subscribers, so it should be called after the stored token
 * is written or removed. Any failure along the way yields an anonymous principal and raises the
 * security provider's failure callback.
 */
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.Helper
{
    public class CustomAuthenticationStateProvider : AuthenticationStateProvider
    {
        private readonly ITokenService tokenService;
        private readonly ISecurityProvider _securityProvider;
        private readonly ILocalStorageService _localStorageService;

        public CustomAuthenticationStateProvider(ITokenService tokenService, ISecurityProvider securityProvider, ILocalStorageService localStorageService)
        {
            this.tokenService = tokenService;
            _securityProvider = securityProvider;
            _localStorageService = localStorageService;
        }

        public void StateChanged()
        {
            // The task is passed unawaited, as NotifyAuthenticationStateChanged expects, and
            // subscribers get the new state when it completes.
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            try
            {
                var encryptedPayload = await _localStorageService.GetData<string>(DataName.BackofficeUserToken);

                var identity = new ClaimsIdentity();
                // A missing or empty stored value gives an identity with no authentication type,
                // which reports IsAuthenticated as false, and the decrypt step is skipped.
                if (string.IsNullOrEmpty(encryptedPayload))
                {
                    return new AuthenticationState(new ClaimsPrincipal(identity));   // return empty claims
                }
                    
                string payload = _securityProvider.DecryptKey(encryptedPayload);
                // The "jwt" authentication type is what makes the identity count as authenticated;
                // an empty decryption result leaves the anonymous identity in place.
                if (!string.IsNullOrEmpty(payload))
                {
                    identity = new ClaimsIdentity(GetLoggedInUserClaims(payload), "jwt");
                }

                return new AuthenticationState(new ClaimsPrincipal(identity));
            }
            catch (Exception)
            {
                // Reached on any exception from storage, decryption or claim parsing, for example
                // a token with no dot, where Split('.')[1] is out of range. The null-conditionals
                // keep a missing provider or callback from throwing again here.
                _securityProvider?.OnFailedDecryption?.Invoke();

                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity() ));   // return empty claims
            }
        }

        /// <summary>
        /// Decodes only the second dot-separated segment of the token, base64url to UTF-8 JSON, and
        /// ignores the other segments.
        /// </summary>
        private static List<Claim> GetLoggedInUserClaims(string token)
        {
            var payload = token.Split('.')[1];
            var jsonBytes = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.DecodeBytes(payload);
            var root = JsonDocument.Parse(System.Text.Encoding.UTF8.GetString(jsonBytes)).RootElement;

            int systemId = 0;
            int id = 0;
            string role = string.Empty;
            string name = string.Empty;
            string email = string.Empty;

            // Only string-valued numbers are taken: "system_id": "12" gives 12, while a JSON
            // number 12 or the text "abc" leaves the default 0.
            if (root.TryGetProperty("system_id", out var sysNode) && sysNode.ValueKind == JsonValueKind.String
                && int.TryParse(sysNode.GetString(), out var parsedSystemId))
            {
                systemId = parsedSystemId;
            }

            if (root.TryGetProperty("id", out var idNode) && idNode.ValueKind == JsonValueKind.String
                && int.TryParse(idNode.GetString(), out var parsedId))
            {
                id = parsedId;
            }

            // Missing or non-string role, name and email fields leave empty strings.
            if (root.TryGetProperty("role", out var roleNode) && roleNode.ValueKind == JsonValueKind.String)
                role = roleNode.GetString() ?? "";

            if (root.TryGetProperty("name", out var nameNode) && nameNode.ValueKind == JsonValueKind.String)
                name = nameNode.GetString() ?? "";

            if (root.TryGetProperty("email", out var emailNode) && emailNode.ValueKind == JsonValueKind.String)
                email = emailNode.GetString() ?? "";

            // All five claims are always returned, so consumers see "0" or "" rather than a
            // missing claim.
            return new List<Claim>
            {
                new Claim("SystemID", systemId.ToString()),
                new Claim("UserID", id.ToString()),
                new Claim(ClaimTypes.Name, name),
                new Claim(ClaimTypes.Email, email),
                new Claim(ClaimTypes.Role, role),
            };
        }
    }
}
