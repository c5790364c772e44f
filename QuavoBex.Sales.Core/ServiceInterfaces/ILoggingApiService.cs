using System;
using System.Runtime.CompilerServices;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Sends errors and events to the logging backend without holding up the caller.
    /// </summary>
    public interface ILoggingApiService
    {
        void TrackError(string message, Exception exception, [CallerFilePath] string filename = "auto", [CallerMemberName] string method = "auto");
        void TrackEvent(LogAs logAsLevel, string description, [CallerFilePath] string file = "auto", [CallerMemberName] string method = "auto");
    }
}
