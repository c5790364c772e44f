/*
 * Holds the form state for sending a notification. InitCode creates a fresh NotificationDto and an
 * EditContext over it, and Submit passes that DTO to the configuration data service. InitCode must
 * run before Submit, because NotificationDto is null until then.
 */
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class SendNotificationViewModel : BaseViewModel
    {
        public EditContext editContext;
        private IWebConfigurationDataService _webConfigurationDataService;
        public SendNotificationViewModel(INavService navService, IDialogService dialogService,
                                       ILoggingApiService loggingApiService,
                                       IConfigurationDataService configurationDataService,
                                       ILocalStorageService localStorageService
                                       )
                       : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            this._webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
        }


        protected override async Task InitCode()
        {
            // The assignment's value is the new DTO, so the EditContext and NotificationDto refer
            // to the same object and form edits reach what Submit sends.
            editContext = new EditContext(NotificationDto = new NotificationDto());

        }

        public NotificationDto NotificationDto { get; set; }

        public async Task Submit()
        {
            await _webConfigurationDataService.SendNotification(NotificationDto);
        }

    }
}
