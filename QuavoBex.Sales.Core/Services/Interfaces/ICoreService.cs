/*
 * Bundles shared dependencies as read-only getters: navigation, dialogs, logging API,
 * configuration data, local storage and Globals. The account, bag, sales channel and wishlist
 * interfaces extend it.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface ICoreService
    {
        INavService NavService { get; }
        IDialogService DialogService { get; }
        ILoggingApiService LoggingApiService { get; }
        IConfigurationDataService ConfigurationDataService { get; }
        ILocalStorageService LocalStorageService { get; }
        Globals Globals { get; }
    }
}
