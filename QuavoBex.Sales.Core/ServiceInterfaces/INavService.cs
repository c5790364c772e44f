/*
 * View models navigate by naming a view model type, with or without a parameter, through
 * NavigateTo and Popup, and step back with GoBack, HidePopup and RemoveLastView. CanGoBack and
 * IsPopUpInUse can be set as well as read, and CanGoBackChanged and PopupHandler are there to
 * announce changes to them. LocationService calls PopupDialog to ask before it empties the bag,
 * HidePopup once a branch is changed, and ShowOfflinePage when it catches OfflineException.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Moves between pages and popups by view model type; each platform maps the types to its own
    /// screens.
    /// </summary>
    public interface INavService
    {
        bool NavStackHasItems { get; }
        bool CanGoBack { get; set; }
        event PropertyChangedEventHandler CanGoBackChanged;
        IAccountService AccountService { get; set; }
        bool IsPopUpInUse { get; set; }
        event Action<bool> PopupHandler;
        Action HidePopupEvent { get; set; }
        Action HidePopupInsidePopupEvent { get; set; }

        Task GoBack(bool callPreviousPagesInit = false);
        Task HidePopup(bool callLastPageInit = false);
        Task CallLastPageInitOnly();
        Task NavigateTo<TVM>(bool animate = true) where TVM : BaseViewModel;
        /// <summary>
        /// Unlike the other generic calls, this overload has no constraint on TVM, so any type is
        /// accepted at compile time.
        /// </summary>
        Task NavigateTo<TVM, TParameter>(TParameter parameter, bool animate = true);
        Task NavigateToUri(Uri uri);
        /// <summary>
        /// Opens the page a customer asked for before they had to sign in.
        /// </summary>
        Task LoginRedirect(PageRedirect pageRedirect);
        Task NavigateToStackLastChild(Type vmType);
        Task Popup<TVM>() where TVM : BaseViewModel;
        Task Popup<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel<TParameter>;
        Task PopupList<TVM, TParameter>(TParameter param, bool showCloseButton = false) where TVM : BasePopupListViewModel<TParameter>;
        /// <summary>
        /// Every argument after confirmCommand is optional; LocationService gives a cancel text and
        /// command and leaves the confirm parameter null.
        /// </summary>
        Task PopupDialog(string title, string message, string icon, string confirmButtonText, Command confirmCommand, object confirmCommandParameter = null, string cancelButtonText = null, Command cancelCommand = null, object cancelCommandParameter = null, string specialFormatTextAtMessageEnd = null, string note = null);
        Task ShowOfflinePage();
        Task RemoveLastView();
        Task ClearBackStack();
        void GoToXEntry(string nameOfElement);
        string GetSiteUrl();
    }
}
