using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// The backend's web storage: values kept per browser session and key, as JSON text.
    /// </summary>
    public class ConfigurationApiService : BaseHttpClientService
    {
        public ConfigurationApiService(Globals globals, ILocalStorageService localStorageService, ICacheService cacheService, IEnvironmentInfoService environmentInfoService)
            : base(globals, localStorageService, cacheService, environmentInfoService, null)
        {
        }

        public async Task<T> GetWebStorageDataByDataType<T>(int key, Guid sessionId)
        {
            var storage = await GetAsync<WebStorage>(SystemUrl(_globals.SalesConfigurationApiBaseUrl, "WebStorage", nameof(GetWebStorageDataByDataType), new { key, sessionId }));
            return storage?.Data == null ? default : JsonConvert.DeserializeObject<T>(storage.Data, JsonSettings);
        }

        public Task SetWebStorageData(WebStorage webStorage)
        {
            return PostAsync(SystemUrl(_globals.SalesConfigurationApiBaseUrl, "WebStorage", nameof(SetWebStorageData)), webStorage);
        }
    }
}
