/*
 * Keeps app values in browser local storage through Blazored, using the DataName member name as
 * the key. BagUIModel values are JSON-serialized and Base64-encoded on write, and decoded on read.
 * Other values are passed to Blazored as they are. Missing values become a default: a new
 * BagUIModel for the Bag key, and default(T) otherwise. GetEncryptedData reads the stored string
 * through GetData and decrypts it with the security provider.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebLocalStorageService : ILocalStorageService
    {
        private Blazored.LocalStorage.ILocalStorageService _blazoredlocalStorage;
        private readonly ISecurityProvider _securityProvider;

        public WebLocalStorageService(Blazored.LocalStorage.ILocalStorageService localStorageService, ISecurityProvider securityProvider)
        {
            _blazoredlocalStorage = localStorageService;
            _securityProvider = securityProvider;
        }

        public async Task<T> GetData<T>(DataName dataName)
        {
            try
            {
                // The key is the enum member's name; for example, DataName.Bag is stored under
                // "Bag".
                var recordName = Enum.GetName(typeof(DataName), dataName);
                // The branch is chosen by the requested type, not by the key, so it has to match
                // how SetData stored the value.
                if (typeof(T) == typeof(BagUIModel))
                {
                    try
                    {
                        var storedText = await _blazoredlocalStorage.GetItemAsync<string>(recordName);
                        if (storedText == null)
                            return (T)GetDefaultValue<T>(dataName);
                        return JsonConvert.DeserializeObject<T>(Decode(storedText));
                    }
                    catch (Exception)
                    {
                        // If reading, Base64 decoding or JSON parsing fails, the entry is removed,
                        // so the next read starts from the default instead of failing again.
                        await ClearData(dataName);
                        return (T)GetDefaultValue<T>(dataName);
                    }
                }
                else
                {
                    var value = await _blazoredlocalStorage.GetItemAsync<T>(recordName);
                    if (value == null)
                        return (T)GetDefaultValue<T>(dataName);
                    return value;
                }
            }
            catch (Exception ex)
            {
                // The new exception's message holds only the inner stack trace, and the original
                // exception is not attached as its inner exception.
                throw new Exception("Get Data exception: " + ex.StackTrace);
            }
        }
        public async Task SetData(DataName dataName, object value)
        {
            try
            {
                var name = Enum.GetName(typeof(DataName), dataName);
                // A null value throws here on GetType, and that exception is logged and rethrown
                // below.
                if (value.GetType() == typeof(BagUIModel))
                {
                    // Stores Base64 text of the JSON, which the BagUIModel branch of GetData
                    // reverses.
                    value = Encode(JsonConvert.SerializeObject(value));
                }

                await _blazoredlocalStorage.SetItemAsync(name, value);

            }
            catch (Exception e)
            {
                // Logs to the console before rethrowing, so the caller still receives the failure.
                Console.WriteLine("writing to local storage exception: Message: " + e.Message + ",\n\r Stack trace: " + e.StackTrace);
                throw e;
            }
        }

        public async Task ClearData(DataName dataName)
        {
            var name = Enum.GetName(typeof(DataName), dataName);
            await _blazoredlocalStorage.RemoveItemAsync(name);
        }

        public async Task ClearAllData()
        {
            await _blazoredlocalStorage.ClearAsync();
        }

       
        /// <summary>
        /// The Bag key yields a new BagUIModel whatever T is. Other keys yield default(T), for
        /// example 0 for int or null for string.
        /// </summary>
        private object GetDefaultValue<T>(DataName dataName)
        {
            if (dataName == DataName.Bag)
                return new BagUIModel();

            return default(T);
        }

        /// <summary>
        /// Encodes to UTF-8 bytes and then to Base64; for example, "{}" becomes "e30=".
        /// </summary>
        private string Encode(string originalValue)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(originalValue));
        }

        private string Decode(string base64Value)
        {
            var data = Convert.FromBase64String(base64Value);
            return Encoding.UTF8.GetString(data);
        }

        public async Task<T> GetEncryptedData<T>(DataName dataName)
        {
            try
            {

                // Reads the raw stored text through GetData<string>. For keys other than Bag, this
                // is null when the entry is absent.
                var responseString = await GetData<string>(dataName);
                if (responseString == null)
                    return (T)GetDefaultValue<T>(dataName);
                // The decrypted text is converted with Convert.ChangeType, so T must be
                // convertible from a string; for example, "42" becomes 42 for int.
                return (T)Convert.ChangeType(_securityProvider.DecryptKey(responseString), typeof(T));
            }
            catch (Exception ex)
            {
                // A failure in reading, decrypting or converting returns the default instead of
                // throwing.
                return (T)GetDefaultValue<T>(dataName);
            }
        }

    }
}
