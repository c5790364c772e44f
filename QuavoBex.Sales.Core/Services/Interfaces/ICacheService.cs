/*
 * Declares a generic asynchronous cache keyed by string, with get, set and clear-all operations.
 */
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface ICacheService
    {
        Task<T> GetCacheData<T>(string key);
        Task SetCacheData<T>(string key, T data);
        Task ClearAll();
    }
}
