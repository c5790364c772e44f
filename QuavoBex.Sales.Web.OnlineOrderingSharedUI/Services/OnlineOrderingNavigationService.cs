/*
 * Maps navigation and dialog requests from view models onto a Blazor web front end. Each
 * navigation or popup method looks up the requested view-model type in the page registration map.
 * A string route is a browser page reached through NavigationManager, while any other route is
 * cast to a component Type and shown as a Blazored modal, with a newly created and initialised
 * view model passed under a parameter named after the view-model type. The dialog methods build a
 * DialogPopup and show it in GenericMessageModal. Popup state lives in IsPopUpInUse, and hiding
 * runs through two handlers that components assign.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using QuavoBex.Sales.Core;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System.ComponentModel;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    /// <summary>
    /// Serves both the navigation and the dialog contract, and both halves share the modal service
    /// and the popup flag.
    /// </summary>
    public class OnlineOrderingNavigationService : INavService, IDialogService
    {
        /// <summary>
        /// Every modal opened here goes through this service: dialogs, popups and the sign-in page.
        /// </summary>
        private IModalService _modalService;
        private readonly IJSRuntime _jsRuntime;
        private readonly ILocalStorageService _localStorageService;
        private readonly IServiceProvider _serviceProvider;
        private readonly NavigationManager _navigationManager;
        /// <summary>
        /// Keyed by view-model type; each entry's Route is either a string path or a component
        /// Type, and that choice decides between page navigation and a modal.
        /// </summary>
        private OnlineOrderingPageRegistration _onlineOrderingPageRegistration;
        private bool _IsPopUpInUse;
        public bool NavStackHasItems { get; }

        public event PropertyChangedEventHandler CanGoBackChanged;
        public event Action<bool> PopupHandler;
        public BlazoredModalInstance _modalInstance;
        public bool CanGoBack { get; set; }

        /// <summary>
        /// Every assignment invokes PopupHandler with the new value, including one that repeats the
        /// current value.
        /// </summary>
        public bool IsPopUpInUse
        {
            get => _IsPopUpInUse;
            set
            {
                _IsPopUpInUse = value;
                PopupHandler?.Invoke(IsPopUpInUse);
            }
        }
        /// <summary>
        /// Run by HidePopup only while HidePopupInsidePopupEvent is unset.
        /// </summary>
        public Action HidePopupEvent { get; set; }
        /// <summary>
        /// While assigned, HidePopup runs only this handler and leaves IsPopUpInUse as it was, so
        /// an outer popup counts as still open.
        /// </summary>
        public Action HidePopupInsidePopupEvent { get; set; }
        /// <summary>
        /// Not set by the constructor; it must be assigned before NavigateTo with a parameter
        /// reaches a page whose RequiresLogin is true, because it is called there without a null
        /// check.
        /// </summary>
        public IAccountService AccountService { get; set; }


        public OnlineOrderingNavigationService(IServiceProvider serviceProvider, NavigationManager navigationManager, OnlineOrderingPageRegistration onlineOrderingPageRegistration, IModalService modalService, 
            IJSRuntime jsRuntime, ILocalStorageService localStorageService)
        {
            _modalService = modalService;
            _jsRuntime = jsRuntime;
            _localStorageService = localStorageService;
            _serviceProvider = serviceProvider;
            _navigationManager = navigationManager;
            _onlineOrderingPageRegistration = onlineOrderingPageRegistration;
        }




        /// <summary>
        /// Fixed, so every caller reading the style gets the continue/cancel variant.
        /// </summary>
        public ErrorDialogStyle ErrorDialogStyle => ErrorDialogStyle.ContinueCancel;

        /// <summary>
        /// Only the exception's Message is shown. The modal is not awaited, so the returned task
        /// completes while the dialog is still open.
        /// </summary>
        public async Task ShowError(Exception error, string title, string buttonText,
                Action afterHideCallback)
        {
            var data = new DialogPopup()
            {
                Message = error.Message,
                Title = title,
                ConfirmButtonText = buttonText
                
            };

            // The modal runs the callback when the customer closes it.
            var parameters = new ModalParameters()
                .Add("DialogPopupModel", data)
                .Add("AfterHideCallback", afterHideCallback);


            // The title argument to Show is empty; the dialog's title travels inside the
            // DialogPopup model.
            _modalService.Show<GenericMessageModal>("", parameters);
        }

        /// <summary>
        /// Sets no button text or callback; the method returns once the modal is shown and does not
        /// wait for it to close.
        /// </summary>
        public async Task ShowMessage(string message, string title)
        {
            var data = new DialogPopup()
                {
                    Message = message,
                    Title = title
                };

            var parameters = new ModalParameters()
                .Add("DialogPopupModel", data);

            _modalService.Show<GenericMessageModal>("", parameters);
        }
        /// <summary>
        /// Builds the same model as ShowError, but from a plain message string rather than an
        /// exception.
        /// </summary>
        public async Task ShowMessage(string message, string title, string buttonText,
                     Action afterHideCallback)
        {
            var parameters = new ModalParameters()
                .Add("DialogPopupModel",
               new DialogPopup()
               {
                   Message = message,
                   Title = title,
                   ConfirmButtonText = buttonText
               })
                  .Add("AfterHideCallback", afterHideCallback);

            _modalService.Show<GenericMessageModal>("", parameters);
        }


        /// <summary>
        /// Unlike the other dialog methods, this one waits for the modal to close, so callers can
        /// await the answer.
        /// </summary>
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText,
           Action<bool> afterHideCallback)
        {
            // Both buttons hide the dialog; only the confirm button marks it confirmed, so closing
            // it any other way counts as cancelled.
            var confirmed = false;
            var parameters = new ModalParameters()
                .Add("DialogPopupModel",
               new DialogPopup()
               {
                   Message = message,
                   Title = title,
                   ConfirmButtonText = buttonConfirmText,
                   CancelButtonText = buttonCancelText,
                   ConfirmCommand = new Command(async () => { confirmed = true; await HidePopup(); }),
                   CancelCommand = new Command(async () => await HidePopup())
               });


            // The modal's Result completes on close; by then the confirm command may have set the
            // flag.
            await _modalService.Show<GenericMessageModal>("", parameters).Result;

            // The callback and the return value carry the same flag; closing by the confirm button
            // gives true to both, and any other close gives false.
            afterHideCallback?.Invoke(confirmed);
            return confirmed;
        }

        /// <summary>
        /// Builds the same model as the two-argument ShowMessage and likewise does not wait for the
        /// modal.
        /// </summary>
        public async Task ShowMessageBox(string message, string title)
        {
            var data = new DialogPopup()
                      {
                          Message = message,
                          Title = title
                      };

            var parameters = new ModalParameters()
                  .Add("DialogPopupModel", data);

            _modalService.Show<GenericMessageModal>("", parameters);
        }

        /// <summary>
        /// Copies every argument into the DialogPopup. Cancel text, command and parameters stay
        /// null when the caller omits them, as in a call that passes only title, message, icon,
        /// confirm text and command.
        /// </summary>
        public async Task PopupDialog(string title, string message, string icon, string confirmButtonText, Command confirmCommand, object confirmCommandParameter = null, string cancelButtonText = null, Command cancelCommand = null, object cancelCommandParameter = null, string specialFormatTextAtMessageEnd = null, string note = null)
        {
            var data = new DialogPopup()
            {
                Icon = icon,
                Message = message,
                Note = note,
                SpecialFormatTextAtMessageEnd = specialFormatTextAtMessageEnd,
                Title = title,
                ConfirmButtonText = confirmButtonText,
                ConfirmCommand = confirmCommand,
                ConfirmCommanParameter = confirmCommandParameter,
                CancelButtonText = cancelButtonText,
                CancelCommand = cancelCommand,
                CancelCommanParameter = cancelCommandParameter
            };

            var parameters = new ModalParameters()
                .Add("DialogPopupModel", data);

            _modalService.Show<GenericMessageModal>("", parameters);
        }

        /// <summary>
        /// Differs from the overload above only in taking a Command&lt;object&gt;, which is stored
        /// in the same ConfirmCommand slot.
        /// </summary>
        public async Task PopupDialog(string title, string message, string icon, string confirmButtonText, Command<object> confirmCommand, object confirmCommanParameter = null, string cancelButtonText = null, Command cancelCommand = null, object cancelCommanParameter = null, string specialFormatTextAtMessageEnd = null, string note = null)
        {
            var data = new DialogPopup()
            {
                Icon = icon,
                Message = message,
                Note = note,
                SpecialFormatTextAtMessageEnd = specialFormatTextAtMessageEnd,
                Title = title,
                ConfirmButtonText = confirmButtonText,
                ConfirmCommand = confirmCommand,
                ConfirmCommanParameter = confirmCommanParameter,
                CancelButtonText = cancelButtonText,
                CancelCommand = cancelCommand,
                CancelCommanParameter = cancelCommanParameter
            };

            var parameters = new ModalParameters()
                .Add("DialogPopupModel", data);

            _modalService.Show<GenericMessageModal>("", parameters);
        }


        /// <summary>
        /// Opens a modal only for a registered type with a component route. With no registration or
        /// with a string route, no modal opens and IsPopUpInUse is reset to false.
        /// </summary>
        public async Task Popup<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel<TParameter>
        {
            var page = _onlineOrderingPageRegistration.Map.FirstOrDefault(x => x.Key == typeof(TVM));


            if (page.Value != null && !(page.Value.Route is string))
            {

                // Created through the service provider so its constructor dependencies are
                // resolved; Init finishes before Show, so the modal receives a ready view model.
                BaseViewModel<TParameter> vm = ActivatorUtilities.CreateInstance<TVM>(_serviceProvider);
                await vm.Init(parameter);
                // The parameter name is the type name with a leading underscore, so a TVM named
                // MenuViewModel arrives as "_MenuViewModel", and the component needs a parameter
                // of that name.
                _modalService.Show((Type)page.Value.Route, "", new ModalParameters()
                    .Add($"_{typeof(TVM).Name}", vm));

            }
            else
            {
                IsPopUpInUse = false;
            }
        }


        /// <summary>
        /// When an inner-popup handler is set, only it runs. Otherwise the outer handler runs, and
        /// then the flag is cleared, which also raises PopupHandler.
        /// </summary>
        public async Task HidePopup(bool callLastPageInit = false)
        {
            

            if (HidePopupInsidePopupEvent != null)
            {
                HidePopupInsidePopupEvent();

            }
            else
            {
                HidePopupEvent?.Invoke();
                IsPopUpInUse = false;
            }
        }


        /// <summary>
        /// Uses the same lookup and fallback as Popup, but the view model must derive from
        /// BasePopupListViewModel.
        /// </summary>
        public async Task PopupList<TVM, TParameter>(TParameter param, bool showCloseButton = false) where TVM : BasePopupListViewModel<TParameter>
        {
            var popUp = _onlineOrderingPageRegistration.Map.FirstOrDefault(x => x.Key == typeof(TVM));

            if (popUp.Value != null && !(popUp.Value.Route is string))
            {
                BasePopupListViewModel<TParameter> vm = ActivatorUtilities.CreateInstance<TVM>(_serviceProvider);
                await vm.Init(param);
                _modalService.Show((Type)popUp.Value.Route, "", new ModalParameters()
                     .Add($"_{typeof(TVM).Name}", vm));



            }
            else
            {
                IsPopUpInUse = false;
            }
        }

        /// <summary>
        /// An unregistered type does nothing. A string route changes the browser address and leaves
        /// any open popup alone, while a component route replaces the current popup.
        /// </summary>
        public async Task NavigateTo<TVM>(bool animate = true) where TVM : BaseViewModel
        {
            var page = _onlineOrderingPageRegistration.Map.Where(x => x.Key == typeof(TVM)).Select(x => x.Value)
                .FirstOrDefault();

            if (page != null)
            {
                if (page.Route is string)
                {
                    _navigationManager.NavigateTo($"{page.Route}");
                }
                else
                {
                    BaseViewModel vm = ActivatorUtilities.CreateInstance<TVM>(_serviceProvider);

                    // The open popup is hidden before the new view model's Init runs and its modal
                    // is shown.
                    await HidePopup();
                    await vm.Init();

                    _modalService.Show((Type)page.Route, "", new ModalParameters()
                        .Add($"_{typeof(TVM).Name}", vm));
                }
            }

        }

        /// <summary>
        /// Steps run in a fixed order: lookup, login check, then the choice between a page route
        /// and a modal.
        /// </summary>
        public async Task NavigateTo<TVM, TParameter>(TParameter parameter, bool animate = true)
        {
            var page = _onlineOrderingPageRegistration.Map.Where(x => x.Key == typeof(TVM)).Select(x => x.Value)
                .FirstOrDefault();

            if (page == null)
            {
                return;
            }

            // If the visitor is not signed in, the sign-in modal opens instead, carrying TVM in a
            // PageRedirect (the value LoginRedirect later looks up), and the requested page is not
            // opened.
            if (page.RequiresLogin)
            {
                var isSignedIn = await AccountService.IsSignedIn();
                if (!isSignedIn)
                {
                    SignInViewModel signInViewModel = ActivatorUtilities.CreateInstance<SignInViewModel>(_serviceProvider);
                    await HidePopup();
                    await signInViewModel.Init(new PageRedirect() {PageViewModel = typeof(TVM)});
                    _modalService.Show(typeof(SignInModal), "",
                            new ModalParameters()
                                .Add($"_{typeof(SignInViewModel).Name}", signInViewModel));
                    return;
                }
            }

            if (page.Route is string)
            {
                // One path segment is added. Route "order" with parameter 42 gives "order/42", a
                // PageRedirect for MenuViewModel gives "order/MenuViewModel", and a null parameter
                // gives "order/".
                if (page.HasParam)

                {
                    // The check uses the declared TParameter, so a PageRedirect passed as object
                    // goes through the ToString branch instead.
                    if (parameter != null && typeof(TParameter) == typeof(PageRedirect))
                    {

                        PageRedirect redirect = parameter as PageRedirect;
                        _navigationManager.NavigateTo($"{page.Route}/{redirect?.PageViewModel?.Name}");
                    }
                    else
                    {

                        _navigationManager.NavigateTo($"{page.Route}/{parameter?.ToString()}");
                    }

                }
                else
                {
                    _navigationManager.NavigateTo($"{page.Route}");
                }

                return;


            }
            else
            {
                // The as-cast yields null when TVM does not derive from BaseViewModel<TParameter>,
                // since this overload has no type constraint.
                var vm = ActivatorUtilities.CreateInstance<TVM>(_serviceProvider) as BaseViewModel<TParameter>;
                await HidePopup();
                await vm.Init(parameter);

                _modalService.Show((Type)page.Route, "", new ModalParameters()
                    .Add($"_{typeof(TVM).Name}", vm));

            }
        }








        /// <summary>
        /// Only string routes lead anywhere here; a registration with a component route produces no
        /// navigation.
        /// </summary>
        public async Task LoginRedirect(PageRedirect pageRedirect)
        {
            var page = _onlineOrderingPageRegistration.Map.Where(x => x.Key == pageRedirect.PageViewModel)
                .Select(x => x.Value).FirstOrDefault();
            if (page.Route is string)
            {
                _navigationManager.NavigateTo($"{page.Route}");
            }
        }

        /// <summary>
        /// An open popup takes priority: going back closes it and leaves browser history untouched.
        /// </summary>
        public async Task GoBack(bool callPreviousPagesInit = false)
        {
            if (IsPopUpInUse)
            {
                await HidePopup();
                return;
            }

            // Calls the page's GoBack.historyGo script with -1. When it returns false, the app
            // navigates to "", which NavigationManager resolves to the base address.
            if (!await _jsRuntime.InvokeAsync<bool>("GoBack.historyGo", -1))
            {
                _navigationManager.NavigateTo("");
            }


            // Navigating to NavigationManager's current address again reloads that page's state
            // within the app.
            if (callPreviousPagesInit)
            {
                var uri = _navigationManager.ToAbsoluteUri(_navigationManager.Uri);

                _navigationManager.NavigateTo(uri.AbsoluteUri);
            }
        }

        public async Task CallLastPageInitOnly()
        {
            // The whole current address is navigated to again, as GoBack does, so a route of
            // several segments such as ".../account/myDetails" stays on its page.
            var uri = _navigationManager.ToAbsoluteUri(_navigationManager.Uri);

            // forceLoad false keeps the navigation inside the running app, and replace false adds
            // a new history entry.
            _navigationManager.NavigateTo(uri.AbsoluteUri, false, false);
        }

        public void ClearPage<T>()
        {

        }

        /// <summary>
        /// Navigates to URI. Exclusive for WebSites not for Apps
        /// </summary>
        /// <param name="uri"></param>
        public async Task NavigateToUri(Uri uri)
        {
            // Uses the same flags as CallLastPageInitOnly, so the address is loaded in-app and
            // pushed onto history.
            _navigationManager.NavigateTo(uri.AbsoluteUri, false, false);
        }

        public void GoToXEntry(string nameOfElement)
        {

        }

        /// <summary>
        /// Returns the full current address, including the path, not only the site's base.
        /// </summary>
        public string GetSiteUrl()
        {
            return _navigationManager.Uri;
        }

        public async Task NavigateToStackLastChild(Type vmType)
        {


        }

        /// <summary>
        /// Uses the same lookup and fallback as the parameterised Popup, but calls Init with no
        /// argument.
        /// </summary>
        public async Task Popup<TVM>() where TVM : BaseViewModel
        {
            var page = _onlineOrderingPageRegistration.Map.FirstOrDefault(x => x.Key == typeof(TVM));
            if (page.Value != null && !(page.Value.Route is string))
            {
                BaseViewModel vm = ActivatorUtilities.CreateInstance<TVM>(_serviceProvider);
                await vm.Init();
                _modalService.Show((Type)page.Value.Route, "", new ModalParameters()
                    .Add($"_{typeof(TVM).Name}", vm));
            }
            else
            {
                IsPopUpInUse = false;
            }
        }

        /// <summary>
        /// Goes through the two-argument ShowMessage, so it shows a fixed text and returns without
        /// waiting for the dialog.
        /// </summary>
        public async Task ShowOfflinePage()
        {
            await ShowMessage("We cannot reach our servers. Please check your connection and try again.", "You are offline");
        }

        /// <summary>
        /// The browser keeps its own history, which a page cannot edit, so nothing is removed.
        /// </summary>
        public async Task RemoveLastView()
        {
        }

        /// <summary>
        /// The browser keeps its own history, which a page cannot clear.
        /// </summary>
        public async Task ClearBackStack()
        {
        }
    }
}
