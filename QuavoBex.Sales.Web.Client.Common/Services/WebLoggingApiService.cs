/*
 * Sends error and event records to a remote logging API. Each record combines Globals settings,
 * the system and customer IDs from local storage, the browser user agent from a JavaScript call,
 * the machine name and a "File.Method()" label. The record is then posted through
 * BaseHttpClientService. Both tracking methods are async void, so callers cannot await them, and
 * any failure while building or posting a record is swallowed. Errors are sent only when
 * Globals.LogErrors is set, and events only when their level reaches Globals.LogLevel.
 */
using Microsoft.JSInterop;
using System;
using System.Runtime.CompilerServices;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebLoggingApiService : ILoggingApiService
    {
        private readonly Globals _globals;
        private readonly ILocalStorageService _localStorageService;
        private readonly ICacheService _cacheService;
        private readonly IEnvironmentInfoService _environmentInfoService;
        private IJSRuntime _jsRuntime;
        private static BaseHttpClientService _baseHttpClient;
        /// <summary>
        /// _baseHttpClient is not set in this class, so each access creates a new client and passes
        /// this service to it.
        /// </summary>
        public BaseHttpClientService BaseHttpClientService => _baseHttpClient ?? new BaseHttpClientService(_globals, _localStorageService, _cacheService, _environmentInfoService, this);

        public WebLoggingApiService(Globals globals, IJSRuntime jsRuntime, ILocalStorageService localStorageService, ICacheService cacheService, IEnvironmentInfoService environmentInfoService)
        {
            _globals = globals;
            _jsRuntime = jsRuntime;
            _localStorageService = localStorageService;
            _cacheService = cacheService;
            _environmentInfoService = environmentInfoService;
        }

        /// <summary>
        /// When omitted, filename and method receive the calling source file path and member name.
        /// </summary>
        public async void TrackError(string message, Exception exception, [CallerFilePath] string filename = "auto", [CallerMemberName] string method = "auto")
        {
            if (_globals.LogErrors)
            {
                try
                {
                    var url = new Uri(_globals.LoggingApiBaseUrl, "api/Error");

                    var error = new Core.Models.Error
                    {
                        SystemID = _globals.SystemID > 0 ? _globals.SystemID : await _localStorageService.GetData<int>(DataName.SystemID),
                        Message = message,
                        ExceptionMessage = exception.ToString(),
                        Method = FormatMethodPath(filename, method),
                        Browser = await _jsRuntime.InvokeAsync<string>("getUserAgent"),                        
                        DeviceName = Environment.MachineName,
                        CustomerID = await _localStorageService.GetData<int>(DataName.CustomerID)
                    };

                    // Exceptions from the post are caught below and never reach the caller.
                    await BaseHttpClientService.PostAsync($"{url}", error);
                }
                catch (Exception)
                {
                }
            }
        }

        public async void TrackEvent(LogAs logAsLevel, string description, [CallerFilePath] string file = "auto", [CallerMemberName] string method = "auto")
        {
            //Log only if the event's log level >= the setting.
            
            if ((int)logAsLevel >= (int)_globals.LogLevel)
            {
                try
                {
                    var url = new Uri(_globals.LoggingApiBaseUrl, "api/Event");
                    var eventData = new Core.Models.Event
                    {
                        SystemID = _globals.SystemID > 0 ? _globals.SystemID : await _localStorageService.GetData<int>(DataName.SystemID),
                        LogAs = logAsLevel,
                        Description = description,
                        Method = FormatMethodPath(file, method),
                        Browser = await _jsRuntime.InvokeAsync<string>("getUserAgent"),                       
                        DeviceName = Environment.MachineName,                        
                        CustomerID = await _localStorageService.GetData<int>(DataName.CustomerID)
                    };

                    await BaseHttpClientService.PostAsync($"{url}", eventData);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Turns a caller path and member name into "File.Method()"; for example, "C:\src\Cart.cs"
        /// with "Add" gives "Cart.Add()".
        /// </summary>
        private string FormatMethodPath(string filename, string method)
        {
            try
            {
                // Only backslash separators are cut, so a forward-slash path keeps its folders;
                // for example, "src/Cart.cs" gives "src/Cart.Add()".
                if (filename.Contains("\\"))
                {
                    filename = filename.Substring(filename.LastIndexOf("\\"));
                }

                // Removes the leading backslash left by Substring, along with every ".cs" in the
                // name.
                filename = filename.Replace("\\", "").Replace(".cs", "");

                return filename + "." + method + "()";
            }
            catch
            {
                // On any failure, such as a null filename, only the member name is returned.
                return method;
            }
        }
    }
}
