/*
 * Defines a view model that adds no members and takes all its behaviour from
 * ReferaFriendSchemeVIewModel.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditReferaFriendSchemeVIewModel : ReferaFriendSchemeVIewModel
    {
        /// <summary>
        /// Forwards all five injected services, in the same order, straight to the base constructor
        /// and does nothing else.
        /// </summary>
        public AddEditReferaFriendSchemeVIewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
