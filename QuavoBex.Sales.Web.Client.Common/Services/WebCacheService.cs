/*
 * Implements the cache interface without storage: clearing and setting do nothing, and reading
 * converts null to the requested type, so nothing is cached.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebCacheService : ICacheService
    {
        public async Task ClearAll()
        {
            
        }

        public async Task<T> GetCacheData<T>(string key)
        {
            return (T)Convert.ChangeType(null, typeof(T));
        }

        public async Task SetCacheData<T>(string key,T data)
        {
             
        }
    }
}
