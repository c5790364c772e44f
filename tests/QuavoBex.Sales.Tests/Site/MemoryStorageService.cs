using Newtonsoft.Json;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The browser's local and session storage for tests, which run without a browser.
    /// </summary>
    public class MemoryStorageService : IStorageService
    {
        private readonly Dictionary<(Storage, DataName), string> _values = new();

        /// <summary>
        /// Answers later, not at once, as the browser's storage does through script calls.
        /// </summary>
        public async Task<T> GetData<T>(DataName dataName, Storage storageType)
        {
            await Task.Yield();
            return _values.TryGetValue((storageType, dataName), out var json) ? JsonConvert.DeserializeObject<T>(json) : default;
        }

        public Task SetData(DataName dataName, object value, Storage storageType)
        {
            _values[(storageType, dataName)] = JsonConvert.SerializeObject(value);
            return Task.CompletedTask;
        }

        public Task ClearData(DataName dataName, Storage storageType)
        {
            _values.Remove((storageType, dataName));
            return Task.CompletedTask;
        }
    }
}
