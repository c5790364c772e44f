/*
 * Sets this service's client ID, client secret and scope, then lets the base class's CheckToken
 * produce the token text. It then tries to decrypt that text with the security provider. If
 * decryption throws, the text is returned as received, so callers get either the decrypted value
 * or the unchanged base result.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using Globals = QuavoBex.Sales.Core.Classes.Globals;
using ILoggingApiService = QuavoBex.Sales.Core.ServiceInterfaces.ILoggingApiService;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class BackOfficeConfigurationDataService : WebConfigurationDataService
    {
        private static byte _tokenRefreshCount = 0;
        static System.Threading.SemaphoreSlim refreshTokenSemphore = new System.Threading.SemaphoreSlim(1, 1);
        const string clientSecret = "YOUR_CLIENT_SECRET";
        readonly ISecurityProvider _securityProvider;
        public BackOfficeConfigurationDataService(
            Globals globals,
            ILocalStorageService localStorageService,
            Core.Services.Interfaces.ICacheService cacheService,
            IEnvironmentInfoService environmentInfoService,
            ILoggingApiService loggingApiService,
            ISecurityProvider securityProvider)
            : base(
                  globals,
                  localStorageService,
                  cacheService,
                  environmentInfoService,
                  loggingApiService)
        {
            _securityProvider = securityProvider;
        }

        /// <summary>
        /// All three credential fields are assigned on every call and before the base call runs, so
        /// the base method always sees this service's values.
        /// </summary>
        protected override async Task<string> CheckToken()
        {
            _clientSecret = clientSecret;
            _clientID = "YOUR_CLIENT_ID";
            _scope = "three_s_pos_sales_configuration_api three_s_pos_logging_api three_s_pos_sales_orders_api three_s_pos_messaging_api three_s_pos_postcodes_api three_s_pos_sales_admin_api";
            var tokenText = await base.CheckToken();
            try
            {
                return _securityProvider.DecryptKey(tokenText);
            }
            catch (Exception)
            {
                // Any exception from DecryptKey is swallowed here. The base token text then passes
                // through unchanged instead of failing the call.
                return tokenText;
            }
        }
    }
}
