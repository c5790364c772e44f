/*
 * Turns view-model types into browser navigation for the Blazor client. PageRegistration maps each
 * view-model type to a route, and NavigationManager performs every move client-side. For the
 * kiosk-style systems listed in the switches, the branchID, countryId and langID values of the
 * current address are carried into the next one, together with the system number as UID. Back
 * navigation goes through the JavaScript function GoBack.historyGo, because the browser owns the
 * history. Popups are shown as ordinary pages.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using QuavoBex.Sales.Core;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Extensions;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebNavigationService : IWebNavigationService, INavService
    {
        protected NavigationManager _navigationManager;
        private PageRegistration _pageRegistration;
        private readonly IJSRuntime _jsRuntime;
        /// <summary>
        /// Backing field for IsPopUpInUse. Every assignment through the property raises
        /// PopupHandler with the new value.
        /// </summary>
        private bool _IsPopUpInUse;
        public event Action<bool> PopupHandler;

        public WebNavigationService(NavigationManager navigationManager, PageRegistration pageRegistration, IJSRuntime jsRuntime)
        {
            _navigationManager = navigationManager;
            _pageRegistration = pageRegistration;
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Get-only with no assignment in this class, so it stays false.
        /// </summary>
        public bool NavStackHasItems { get; }


        public bool CanGoBack { get; set; }
        public IAccountService AccountService { get; set; }

        public bool IsPopUpInUse
        {
            get
            {
                return _IsPopUpInUse;
            }
            set
            {
                _IsPopUpInUse = value;

                PopupHandler?.Invoke(IsPopUpInUse);
            }
        }

        public Action HidePopupEvent { get; set; }
        public Action HidePopupInsidePopupEvent { get; set; }
        public event PropertyChangedEventHandler CanGoBackChanged;

        public virtual async Task GoBack(bool callPreviousPagesInit = false)
        {
            // The script returns whether it stepped back. If it returns false, the app goes to its
            // base address instead.
            var result = await _jsRuntime.InvokeAsync<bool>("GoBack.historyGo", -1);
            if (result == false)
            {
                _navigationManager.NavigateTo("", false);
            }
            // Once the browser has stepped back, reloads the last path segment of the current
            // address with its trailing slash removed, so only that segment is kept and the query
            // string is dropped.
            else if (callPreviousPagesInit == true)
            {
                var previousUrl = _navigationManager.ToAbsoluteUri(_navigationManager.Uri).Segments.LastOrDefault()?.TrimEnd('/');
                _navigationManager.NavigateTo(previousUrl, false);
            }
        }

        public virtual async Task HidePopup(bool callLastPageInit = false)
        {
        }

        public virtual async Task NavigateTo<TVM>(bool animate = true) where TVM : BaseViewModel
        {
            // Takes the first registered route for the type. If none is registered, the empty
            // string sends the app to the base address, with the query appended below.
            var url = _pageRegistration.ViewModelRoutes.Where(x => x.Key == typeof(TVM)).Select(x => x.Value).FirstOrDefault();
            StringBuilder str = new StringBuilder();
            str.Append(url ?? "");
            // Systems not listed in the switch get the bare route, with no query.
            switch (_pageRegistration.System)
            {
                case Systems.SSK:
                case Systems.POS:
                case Systems.Catering:
                case Systems.InventoryPOS:
                case Systems.QueuePrinting:
                case Systems.QueueListnerTV:
                case Systems.QueueListnerCaller:
                case Systems.SelfCollection:
                case Systems.KitchenDisplay:
                    {
                        // QueryUri returns null for an absent key, which interpolates as empty,
                        // e.g. "branchID=&". ParseQuery compares keys case-insensitively, so
                        // "countryId" also finds the "countryID" written below.
                        string branchID = this.QueryUri("branchID");
                        string countryID = this.QueryUri("countryId");
                        string langID = this.QueryUri("langID");
                        // Example: route "orders" and current query branchID=5 give
                        // "orders?UID=<system number>&branchID=5&countryID=&langID=".
                        str.Append($"?UID={(int)_pageRegistration.System}&branchID={branchID}&countryID={countryID}&langID={langID}");
                    }
                    break;
            }
            _navigationManager.NavigateTo($"{str}", false);
        }

        public async Task CallLastPageInitOnly()
        {
            var previousUrl = _navigationManager.ToAbsoluteUri(_navigationManager.Uri).Segments.LastOrDefault()?.TrimEnd('/');
            _navigationManager.NavigateTo(previousUrl, false);
        }

        public virtual async Task NavigateTo<TVM, TParameter>(TParameter parameter, bool animate = true)
        {
            var url = _pageRegistration.ViewModelRoutes.Where(x => x.Key == typeof(TVM)).Select(x => x.Value).FirstOrDefault();
            StringBuilder str = new StringBuilder();
            str.Append(url ?? "");
            switch (_pageRegistration.System)
            {
                case Systems.SSK:
                case Systems.POS:
                case Systems.Catering:
                case Systems.InventoryPOS:
                case Systems.QueuePrinting:
                case Systems.QueueListnerTV:
                case Systems.QueueListnerCaller:
                case Systems.SelfCollection:
                case Systems.KitchenDisplay:
                    {
                        string branchID = this.QueryUri("branchID");
                        string countryID = this.QueryUri("countryId");
                        string langID = this.QueryUri("langID");
                        // The parameter's ToString value becomes a path segment ahead of the
                        // query, e.g. "orders/7?UID=...".
                        str.Append($"/{parameter}?UID={(int)_pageRegistration.System}&branchID={branchID}&countryID={countryID}&langID={langID}");
                    }
                    break;
            }
            _navigationManager.NavigateTo($"{str}", false);

        }

        public async Task NavigateToUri(Uri uri)
        {
            // The absolute address is used as given, still without a full page reload.
            _navigationManager.NavigateTo(uri.AbsoluteUri, false);
        }

        public virtual async Task Popup<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel<TParameter>
        {
        }

        public virtual async Task PopupDialog(string title, string message, string icon, string confirmButtonText, Command confirmCommand, object confirmCommandParameter = null, string cancelButtonText = null, Command cancelCommand = null, object cancelCommandParameter = null, string specialFormatTextAtMessageEnd = null, string note = null)
        {

            var dialog = new DialogPopup();
            dialog.Icon = icon;
            dialog.Message = message;
            dialog.Note = note;
            dialog.SpecialFormatTextAtMessageEnd = specialFormatTextAtMessageEnd;
            dialog.Title = title;
            dialog.ConfirmButtonText = confirmButtonText;
            dialog.ConfirmCommand = confirmCommand;
            dialog.ConfirmCommanParameter = confirmCommandParameter;
            dialog.CancelButtonText = cancelButtonText;
            dialog.CancelCommand = cancelCommand;
            dialog.CancelCommanParameter = cancelCommandParameter;
        }

        public string QueryUri(string param)
        {
            // The StringValues result converts to one string, and repeated keys are joined by
            // commas: "?a=1&a=2" returns "1,2".
            if (Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(_navigationManager.ToAbsoluteUri(_navigationManager.Uri).Query).TryGetValue(param, out var values))
            {
                return values;
            }
            return null;
        }

        public void GoToXEntry(string nameOfElement)
        {
        }

        /// <summary>
        /// Check if on the root url of self order/kiosk
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SSKStartPage()
        {
            // All slashes are removed, not only the outer ones: "/kiosk/" becomes "kiosk" and
            // "/a/b" becomes "ab". The result must then equal the route registered for
            // IndexPageViewModel exactly.
            var current = _navigationManager.ToAbsoluteUri(_navigationManager.Uri).AbsolutePath.Replace("/", "");
            var startPageRoute = _pageRegistration.ViewModelRoutes.Where(x => x.Key == typeof(IndexPageViewModel)).Select(x => x.Value).FirstOrDefault();

            if (current == startPageRoute)
            {
                return true;
            }
            return false;
        }

        public void SetPageRegistrationSystem(int systemID)
        {
            // The number is cast without a range check, so a value that is not a defined Systems
            // member is stored as is and matches no case in the switches.
            _pageRegistration.System = (Systems)systemID;
        }

        public void NavigateToUrl<TVM>()
            where TVM : BaseViewModel
        {
            // Unlike NavigateTo, no query values are carried over.
            var url = _pageRegistration.ViewModelRoutes.Where(x => x.Key == typeof(TVM)).Select(x => x.Value).FirstOrDefault();
            _navigationManager.NavigateTo($"{url ?? ""}", false);
        }

        public void NavigateToUrl<TVM, TParameter>(TParameter parameter)
            where TVM : BaseViewModel
        {
            // Concatenating a null route with a string yields just the suffix, so an unregistered
            // type with parameter 7 navigates to "/7".
            var url = _pageRegistration.ViewModelRoutes.Where(x => x.Key == typeof(TVM)).Select(x => x.Value).FirstOrDefault() + $"/{parameter}";

            _navigationManager.NavigateTo($"{url ?? ""}", false);
        }

        public string GetSiteUrl()
        {
            return string.Empty;
        }

        public async Task NavigateToStackLastChild(Type vmType)
        {
        }

        /// <summary>
        /// Opens the page registered for the view model the user asked for before signing in.
        /// </summary>
        public async Task LoginRedirect(PageRedirect pageRedirect)
        {
            // The lookup uses the stored view-model Type, so the target page gets no query values
            // or parameter.
            var url = _pageRegistration.ViewModelRoutes.Where(x => x.Key == pageRedirect.PageViewModel).Select(x => x.Value).FirstOrDefault();
            _navigationManager.NavigateTo($"{url ?? ""}", false);
        }

        /// <summary>
        /// The browser shows a popup as the page registered for its view model.
        /// </summary>
        public virtual async Task Popup<TVM>() where TVM : BaseViewModel
        {
            await NavigateTo<TVM>();
        }

        public virtual async Task PopupList<TVM, TParameter>(TParameter param, bool showCloseButton = false) where TVM : BasePopupListViewModel<TParameter>
        {
            // The parameter becomes a path segment through NavigateTo. showCloseButton is not used
            // in the navigation.
            await NavigateTo<TVM, TParameter>(param);
        }

        public async Task ShowOfflinePage()
        {
            // Goes through NavigateTo, so kiosk-style systems keep their query values on the
            // offline page.
            await NavigateTo<OfflinePageViewModel>();
        }

        /// <summary>
        /// A browser cannot take out an earlier history entry, so this steps back one entry and
        /// puts the current address in its place: going back then skips the page that was there.
        /// </summary>
        public async Task RemoveLastView()
        {
            var current = _navigationManager.Uri;
            var steppedBack = new TaskCompletionSource<bool>();
            // The handler is attached before the script runs, so the location change caused by the
            // back step is not missed. TrySetResult ignores any later changes.
            EventHandler<Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs> onChanged = (sender, e) => steppedBack.TrySetResult(true);
            _navigationManager.LocationChanged += onChanged;
            try
            {
                if (await _jsRuntime.InvokeAsync<bool>("GoBack.historyGo", -1))
                {
                    await steppedBack.Task;
                    // replace: true overwrites the entry reached by the back step with the saved
                    // address, instead of adding a new entry.
                    _navigationManager.NavigateTo(current, false, true);
                }
            }
            finally
            {
                // Detaching in finally keeps the handler from outliving the call when the script
                // throws or reports no step.
                _navigationManager.LocationChanged -= onChanged;
            }
        }

        /// <summary>
        /// The browser keeps its own history; the app's back button is turned off.
        /// </summary>
        public async Task ClearBackStack()
        {
            // Subscribers receive the change through CanGoBackChanged, because this auto-property
            // raises nothing by itself.
            CanGoBack = false;
            CanGoBackChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanGoBack)));
        }
    }
}
