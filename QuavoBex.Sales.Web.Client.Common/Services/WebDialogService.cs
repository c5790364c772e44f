/*
 * Shows dialog requests as toast notifications. Errors become error toasts and all other messages
 * become info toasts, each formatted as "title: message". Nothing waits for the user, and button
 * texts are not used. Each method raises its toast before returning a completed task.
 */
using Blazored.Toast.Services;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebDialogService : IDialogService
    {
        private IToastService _toastService;

        public WebDialogService(IToastService toastService)
        {
            _toastService = toastService;
        }

        /// <summary>
        /// Tells callers that errors from this service appear as toasts rather than as modal
        /// dialogs.
        /// </summary>
        public ErrorDialogStyle ErrorDialogStyle => ErrorDialogStyle.Toast;


        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // The title and the exception message are shown; the buttonText argument is ignored.
            _toastService.ShowError($"{title}: {error.Message}");
            // The callback runs straight after the toast is raised, not when the toast is hidden,
            // and it is skipped when null.
            afterHideCallback?.Invoke();
        }

        public async Task ShowMessage(string message, string title)
        {
            _toastService.ShowInfo($"{title}: {message}");
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            _toastService.ShowInfo($"{title}: {message}");
            afterHideCallback?.Invoke();
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            _toastService.ShowInfo($"{title}: {message}");
            // No user choice is collected; every call returns true.
            return true;
        }

        public async Task ShowMessageBox(string message, string title)
        {
            _toastService.ShowInfo($"{title}: {message}");
        }
    }
}
