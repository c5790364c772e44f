/*
 * Only the overload with confirm and cancel texts returns a bool and hands a bool to its callback,
 * so it alone reports the user's choice.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Messages, errors and confirmations shown to the user.
    /// </summary>
    public interface IDialogService
    {
        ErrorDialogStyle ErrorDialogStyle { get; }
        /// <summary>
        /// LocationService passes null for afterHideCallback, so implementations have to accept a
        /// missing callback.
        /// </summary>
        Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback);
        Task ShowMessage(string message, string title);
        Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback);
        Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback);
        Task ShowMessageBox(string message, string title);
    }
}
