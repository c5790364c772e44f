/*
 * Handles back-office sign-in state. Login authenticates, decodes the JWT payload without checking
 * its signature, and copies the role, id and system_id claims into Globals and encrypted local
 * storage. A regular user's encrypted token is stored at once, while a super admin's token is held
 * in memory until SetToken stores it together with the chosen system id through OnChangeSystemID.
 * SetSystemID rebuilds Globals.SystemID from stored data after a reload, and LogoutUser removes
 * the token and clears local storage; it also runs when the security provider reports a failed
 * decryption.
 */
using Microsoft.IdentityModel.Tokens;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Helper;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AuthViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly ITokenService _tokenService;
        private readonly CustomAuthenticationStateProvider _customAuthenticationStateProvider;
        private readonly Globals _globals;
        private readonly ISecurityProvider _securityProvider;
        /// <summary>
        /// Role claims are lower-cased before being compared with this, so "SuperAdmin" also
        /// matches.
        /// </summary>
        private const string SuperAdmin = "superadmin";
        /// <summary>
        /// The raw token from the last successful Login, kept only in memory for SetToken.
        /// </summary>
        private string accessToken;

        public AuthViewModel(INavService navService,
                             IDialogService dialogService,
                             ILoggingApiService loggingApiService,
                             IConfigurationDataService configurationDataService,
                             ILocalStorageService localStorageService,
                             ITokenService tokenService,
                             CustomAuthenticationStateProvider customAuthenticationStateProvider,
                             Globals globals,
                             ISecurityProvider securityProvider)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _tokenService = tokenService;
            _customAuthenticationStateProvider = customAuthenticationStateProvider;
            _globals = globals;
            _securityProvider = securityProvider;
            // Any failed decryption in the security provider logs the user out; the returned task
            // is not awaited.
            _securityProvider.OnFailedDecryption += () => HandelFailDecrypt();
        }

        public bool IsSuperAdmin { get; set; }
        /// <summary>
        /// True when the verification-code request made during Login reports failure in the first
        /// item of its result.
        /// </summary>
        public bool FailedToRequestCode { get; set; }
        public async Task HandelFailDecrypt()
        {
            await LogoutUser();
        }
        public async Task <bool> Login(LoginDto dto)
        {
            try
            {
                var result = await _webConfigurationDataService.AuthenticateBackOfficeUser(dto.Email, dto.Password);
                if (result.Item1.Success && result.Item2 != null)
                {

                    // A JWT has a header, payload and signature separated by dots. Any other shape
                    // throws, and the catch below turns that into a failed login.
                    string[] tokenParts = result.Item2.access_token.Split('.');
                    if (tokenParts.Length != 3)
                        throw new Exception("Invalid JWT token format.");

                    accessToken = result.Item2.access_token;
                    // The payload is base64url-decoded and parsed as JSON; the signature is not
                    // checked here.
                    string payload = Base64UrlEncoder.Decode(tokenParts[1]);
                    using var payloadDocument = JsonDocument.Parse(payload);
                    JsonElement payloadJson = payloadDocument.RootElement;


                    // Claims are read only when present as JSON strings, so a numeric id or
                    // system_id claim is ignored. A missing role claim leaves IsSuperAdmin at its
                    // previous value.
                    if (payloadJson.TryGetProperty("role", out var role) && role.ValueKind == JsonValueKind.String)
                    {
                        var roleStr = role.GetString();
                         IsSuperAdmin = roleStr?.ToLower() == SuperAdmin;
                    }


                    if (payloadJson.TryGetProperty("id", out var id) && id.ValueKind == JsonValueKind.String)
                    {
                        if (int.TryParse(id.GetString(), out int value))
                        {
                            // The user id is stored encrypted. For example, the claim "42" parses
                            // to 42, and the encrypted form of "42" is saved.
                            string encryptedKey = _securityProvider.EncryptKey(value.ToString());
                            await _localStorageService.SetData(DataName.UserId, encryptedKey);
                        }
                    }

                    if (payloadJson.TryGetProperty("system_id", out var system_id) && system_id.ValueKind == JsonValueKind.String)
                    {
                        if (int.TryParse(system_id.GetString(), out int value))
                        {
                            _globals.SystemID = value;
                        }

                    }

                    // This request runs for every successful login, super admins included, before
                    // the early return below.
                    var RemainingHours = await _configurationDataService.ResendVerificationCodeExpiredInHours(new VerificationData
                    {
                        CustomerEmail = dto.Email,
                        VerifyMethod = RegistrationConfirmationMethod.Email
                    });
                    FailedToRequestCode = !RemainingHours.Item1;
                    
                    // A super admin is reported as logged in without storing the token or raising
                    // a state change. SetToken must follow once Globals.SystemID holds the chosen
                    // system, because SetToken persists it.
                    if (IsSuperAdmin)
                        return true;

                    var encryptedToken = _securityProvider.EncryptKey( result.Item2.access_token);
                    await _localStorageService.SetData(DataName.BackofficeUserToken, encryptedToken);
                    _customAuthenticationStateProvider.StateChanged();
                    return result.Item1.Success;
                }
                return false;
            }
            catch (Exception ex)
            {

                // Any exception, including a malformed token, is logged and reported as a failed
                // login.
                _loggingApiService.TrackError("error occurred while trying to login in backoffice for with email " + dto.Email + "reason " + ex.StackTrace,
                    ex);
                return false;
            }

        }
        public async Task LogoutUser()
        {
            try
            {
                // The auth state change is raised only after the token is removed and storage is
                // cleared.
                await _tokenService.RemoveToken();
                // Clears every stored item, including any saved system id and user id.
                await _localStorageService.ClearAllData();

                _customAuthenticationStateProvider.StateChanged();
            }
            catch (Exception ex)
            {

                _loggingApiService.TrackError("error occurred while trying to logout user reason " + ex.StackTrace,
                    ex);
            }
        }

        protected override async Task InitCode()
        {
        }

        /// <summary>
        /// Used when Globals has been reset but the encrypted token is still in storage. Returns
        /// quietly when no token is stored.
        /// </summary>
        public async Task SetSystemID()
        {
            try
            {
                // Get the encrypted token from local storage
                var tokenString = await _localStorageService
                    .GetData<string>(DataName.BackofficeUserToken);
                if (tokenString == null)
                    return;

                // Decrypt the token
                var decryptedToken = _securityProvider.DecryptKey(tokenString);
                string[] tokenParts = decryptedToken.Split('.');
                if (tokenParts.Length != 3)
                    throw new Exception("Invalid JWT token format.");

                string payload = Base64UrlEncoder.Decode(tokenParts[1]);
                using var payloadDocument = JsonDocument.Parse(payload);
                JsonElement payloadJson = payloadDocument.RootElement;

                // Check user role
                if (payloadJson.TryGetProperty("role", out var role) &&
                    role.ValueKind == JsonValueKind.String)
                {
                    var roleStr = role.GetString();
                    IsSuperAdmin = roleStr?.ToLower() == SuperAdmin;
                }

                // A super admin's system id is taken from the encrypted value OnChangeSystemID
                // saved, not from the token. If that value is missing or does not parse, the user
                // is logged out.
                if (IsSuperAdmin)
                {

                    // Superadmin logic: load system ID from local storage
                    var savedSystemId = await _localStorageService
                        .GetData<string>(DataName.SystemId);

                    if (!string.IsNullOrEmpty(savedSystemId) &&
                        int.TryParse(_securityProvider.DecryptKey(savedSystemId), out int parsedId))
                    {

                        _globals.SystemID = parsedId;
                    }
                    else
                    {
                        await LogoutUser();
                        return;
                    }
                }
                else
                {
                    // Regular user: extract system_id from JWT
                    if (payloadJson.TryGetProperty("system_id", out var system_id) &&
                        system_id.ValueKind == JsonValueKind.String)
                    {
                        // A missing or non-numeric claim leaves Globals.SystemID unchanged.
                        if (int.TryParse(system_id.GetString(), out int parsedId))
                        {
                            _globals.SystemID = parsedId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError(
                    "error occurred while trying to set systemid in globals that error happend in method SetSystemID "
                    + "in AuthViewModel reason " + ex.StackTrace,
                    ex);
            }
        }

        /// <summary>
        /// Depends on accessToken from an earlier successful Login on this same instance.
        /// OnChangeSystemID is awaited before the state change, so the system id is stored first.
        /// </summary>
        public async Task SetToken()
        {
            var tokenString = _securityProvider.EncryptKey(accessToken);
            await _localStorageService
                    .SetData(DataName.BackofficeUserToken, tokenString);
            await OnChangeSystemID();
            _customAuthenticationStateProvider.StateChanged();
        }
        public async Task OnChangeSystemID()
        {
            // Only super admins persist the system id; SetSystemID gives regular users theirs back
            // from the token.
            if (IsSuperAdmin is true)
            {
                var systemidString = _securityProvider.EncryptKey(_globals.SystemID.ToString());

                await _localStorageService
                    .SetData(DataName.SystemId, systemidString);
            }

        }
    }
}
