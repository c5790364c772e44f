/*
 * Reads and writes named pieces of app data in layers. The first layer is an in-memory
 * SharedDataService whose property names match DataName members. Below it is either the
 * configuration web API or the storage service, chosen per name by GetDataNameStorageLocation.
 * Reads try memory first and copy any value found further down back into it, while writes go to
 * the chosen store and then to memory. Failed reads clear the entry and fall back to a default,
 * and failed writes propagate. API data is keyed by the same fixed session id for reads and
 * writes.
 */
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    public class OnlineOrderingLocalStorageService : BaseLocalStorageService, ILocalStorageService
    {
        /// <summary>
        /// Acts as the in-memory cache, and every lookup finds its property by reflection using the
        /// DataName member's name.
        /// </summary>
        private SharedDataService _sharedDataService;
        private readonly IStorageService _storageService;
        private readonly Globals _globals;
        private readonly IEnvironmentInfoService _environmentInfoService;
        private readonly ICacheService _cacheService;

        public OnlineOrderingLocalStorageService(
            SharedDataService sharedDataService,
            IStorageService storageService,
            Globals globals,
            IEnvironmentInfoService environmentInfoService,
            ICacheService cacheService)
        {
            _sharedDataService = sharedDataService;
            _storageService = storageService;
            _globals = globals;
            _environmentInfoService = environmentInfoService;
            _cacheService = cacheService;
        }
        /// <summary>
        /// For DataName.Bag, a cached BagUIModel is returned at once. Otherwise the stored copy is
        /// fetched, cached and returned, and with none stored a new empty BagUIModel comes back.
        /// </summary>
        public async Task<T> GetData<T>(DataName dataName)
        {
            try
            {
                // Get the name of the enum member you want to retrieve info for
                var enumMemberName = Enum.GetName(typeof(DataName), dataName);

                // Use reflection to get the PropertyInfo for the property with the specified name
                var propertyInfo = typeof(SharedDataService).GetProperty(enumMemberName);
                if (propertyInfo != null)
                {
                    var cachedValue = propertyInfo.GetValue(_sharedDataService);
                    // A cached value of a type other than T is ignored, and the stored copy is
                    // read instead.
                    if (cachedValue != null && (cachedValue is T typedValue))
                    {
                        return typedValue;
                    }
                }

                // Any location other than Api, Default or LoggedInUser skips both stores and goes
                // straight to the default.
                var StorageLocation = GetDataNameStorageLocation(dataName);
                if (StorageLocation == Storage.Api)
                {
                    var webSiteStorageData = await new ConfigurationApiService(
                        _globals,
                        this,
                        _cacheService,
                        _environmentInfoService).GetWebStorageDataByDataType<T>(
                        (int)dataName,
                        new Guid("c5589638-f3f9-4946-a9e7-9e01c33589c2"));
                    
                    if (webSiteStorageData != null)
                    {
                        await SetCacheData(dataName, webSiteStorageData);
                        return webSiteStorageData;
                    }
                }
                else if (StorageLocation == Storage.Default || StorageLocation == Storage.LoggedInUser)
                {
                    var data = await _storageService.GetData<T>(dataName, StorageLocation);
                    if (data != null)
                    {
                        await SetCacheData(dataName, data);
                        return data;
                    }
                }

                return (T)GetDefaultValue<T>(dataName);
            }
            catch (Exception ex)
            {
                // Clearing the entry from memory and storage keeps a bad value from being read
                // again. ClearData swallows its own errors, so the default is still returned.
                await ClearData(dataName);
                return (T)GetDefaultValue<T>(dataName);
            }
        }

        public async Task SetData(DataName dataName, object value)
        {
            try
            {
                var StorageLocation = GetDataNameStorageLocation(dataName);

                if (StorageLocation == Storage.Api)
                {
                    // These lookups go through GetData, so each may come from memory, storage or
                    // the API, or be its default, such as 0.
                    var languageID = await GetData<byte>(DataName.LanguageID);
                    var customerID = await GetData<int>(DataName.CustomerID);
                    var systemID = await GetData<int>(DataName.SystemID);
                    var sessionID = new Guid("c5589638-f3f9-4946-a9e7-9e01c33589c2");
                    // The value is stored as JSON text under the DataName's number as its key, and
                    // the language id goes into CountryID.
                    var data = JsonConvert.SerializeObject(value);
                    await new ConfigurationApiService(_globals, this, _cacheService, _environmentInfoService)
                        .SetWebStorageData(new WebStorage
                        {
                            CountryID = languageID,
                            CustomerID = customerID,
                            Data = data,
                            Key = (int)dataName,
                            SystemID = systemID,
                            SessionID = sessionID
                        });
                }

                if (StorageLocation == Storage.LoggedInUser ||
                    StorageLocation == Storage.Default)
                {
                    await _storageService.SetData(dataName, value, GetDataNameStorageLocation(dataName));
                }

                // The memory copy is updated after whichever store was written, API data included,
                // and is skipped if a store write threw.
                await SetCacheData(dataName, value);
            }
            catch (Exception ex)
            {
                // Write failures reach the caller, unlike read failures.
                throw ex;
            }
        }
        /// <summary>
        /// Both branches set the matching SharedDataService property. A DataName with no such
        /// property is ignored, while a value of the wrong type makes SetValue throw, and that is
        /// rethrown.
        /// </summary>
        public async  Task SetCacheData(DataName dataName, object value)
        {
            try
            {
                // Null empties the cached value, so the next read finds the reset value where it
                // is stored.
                if (value == null)
                {
                    typeof(SharedDataService).GetProperty(Enum.GetName(typeof(DataName), dataName))?.SetValue(_sharedDataService, null);
                }
                else
                {
                    // Get the name of the enum member you want to retrieve info for
                    var enumMemberName = Enum.GetName(typeof(DataName), dataName);

                    // Use reflection to get the PropertyInfo for the property with the specified name
                    typeof(SharedDataService)
                        .GetProperty(enumMemberName)
                        ?.SetValue(_sharedDataService, value);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Empties every public property of SharedDataService but leaves stored and API data in
        /// place, so later reads reload from the stores.
        /// </summary>
        public async Task ClearAllData()
        {
            //Cleared Shared Data
            foreach (var propInfo in typeof(SharedDataService).GetProperties())
            {
                propInfo.SetValue(_sharedDataService, null);
            }
        }
        /// <summary>
        /// Clears one entry from memory and from the storage service at its location, and every
        /// error is swallowed, so this never throws.
        /// </summary>
        public async Task ClearData(DataName dataName)
        {
            try
            {
                //Clear From Shared Data Service
                // Get the name of the enum member you want to retrieve info for
                var enumMemberName = Enum.GetName(typeof(DataName), dataName);

                // Use reflection to get the PropertyInfo for the property with the specified name
                var propertyInfo = typeof(SharedDataService).GetProperty(enumMemberName);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(_sharedDataService, null);
                }

                //Clear Data from Storage
                await _storageService.ClearData(dataName, GetDataNameStorageLocation(dataName));
            }
            catch (Exception ex)
            {
            }
        }
        public async Task<T> GetEncryptedData<T>(DataName dataName)
        {
            return default(T);
        }
        /// <summary>
        /// Bag falls back to a new empty BagUIModel so callers get an object, and other names get
        /// default(T), such as 0 for int or null for a class.
        /// </summary>
        private object GetDefaultValue<T>(DataName dataName)
        {
            if (dataName == DataName.Bag)
                return new BagUIModel();
            else
                return default(T);
        }
    }
}
