using Blazored.Toast.Services;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    /// <summary>
    /// Shows every dialog as a non-blocking toast, so callers never wait for the user to dismiss
    /// anything.
    /// </summary>
    public class WebDialogService : IDialogService
    {
        private IToastService _toastService;

        public WebDialogService(IToastService toastService)
        {
            _toastService = toastService;
        }

        public ErrorDialogStyle ErrorDialogStyle => ErrorDialogStyle.Toast;


        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // Only the exception message is shown; the buttonText argument is ignored.
            _toastService.ShowError(error.Message, title);
            afterHideCallback?.Invoke();
        }

        public async Task ShowMessage(string message, string title)
        {
            _toastService.ShowInfo(message, title);
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            _toastService.ShowInfo(message, title);
            afterHideCallback?.Invoke();
        }

        /// <summary>
        /// Always returns true and never calls afterHideCallback, so a confirm prompt is treated as
        /// accepted without user input.
        /// </summary>
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            _toastService.ShowInfo(message, title);
            return true;
        }

        public async Task ShowMessageBox(string message, string title)
        {
            _toastService.ShowInfo(message, title);
        }
    }
}
