using Microsoft.JSInterop;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    /// <summary>
    /// Keeps values in the browser as JSON under their DataName: the signed-in customer's in
    /// local storage, so they stay signed in, and the rest of the visit in session storage.
    /// </summary>
    public class BrowserStorageService : IStorageService
    {
        private readonly IJSRuntime _jsRuntime;

        public BrowserStorageService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        public async Task<T> GetData<T>(DataName dataName, Storage storageType)
        {
            var json = await _jsRuntime.InvokeAsync<string>($"{StorageName(storageType)}.getItem", dataName.ToString());
            return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
        }

        public async Task SetData(DataName dataName, object value, Storage storageType)
        {
            await _jsRuntime.InvokeVoidAsync($"{StorageName(storageType)}.setItem", dataName.ToString(), JsonConvert.SerializeObject(value));
        }

        public async Task ClearData(DataName dataName, Storage storageType)
        {
            await _jsRuntime.InvokeVoidAsync($"{StorageName(storageType)}.removeItem", dataName.ToString());
        }

        private static string StorageName(Storage storageType)
        {
            return storageType == Storage.LoggedInUser ? "localStorage" : "sessionStorage";
        }
    }
}
