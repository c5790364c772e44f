/*
 * Wraps the customer account pages in a side menu that links to orders, address book, details and
 * promotions, plus a logout link, and renders the page's own content in a nested container beside
 * the menu. It is nested inside MainLayout. On initialization it writes sub-header settings
 * (title, back button text and action) into the SharedDataService that MainLayout cascades down.
 * It also resolves the subdomain, loading the ordering country only when the subdomain changes,
 * and sends signed-out visitors to sign-in with a redirect back to the account page they asked
 * for. Property changes on the injected BasicViewModel re-render the layout until Dispose detaches
 * the handlers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts
{
    /// <summary>
    /// The output of this layout becomes MainLayout's Body, so the header, sub-header and footer
    /// around the account menu come from MainLayout.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class AccountPageLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// The script adds the 'sticky' class to the '.header-inner' element once the window is
        /// scrolled below the top and removes it at the top; MainLayout emits the same script.
        /// </summary>
        private const string StickyHeaderScript = "\r\n    window.addEventListener('scroll', function() {\r\n  var headerPanel = document.querySelector('.header-inner');\r\n  if (window.scrollY > 0) {\r\n    headerPanel .classList.add('sticky');\r\n  } else {\r\n    headerPanel .classList.remove('sticky');\r\n  }\r\n});\r\n\r\n";
        /// <summary>
        /// Appended to the link class of the menu entry that matches CurrentPage. For example,
        /// CurrentPage == MyDetails gives "mpn-item-link active w--current" on My Details and
        /// "mpn-item-link " on the other links.
        /// </summary>
        private const string ActiveLinkClass = "active w--current";

        [Parameter] public RenderFragment PageContent { get; set; }
        /// <summary>
        /// Each account page sets this to pick the highlighted menu entry; the Logout entry is
        /// never highlighted.
        /// </summary>
        [Parameter] public AccountPages CurrentPage { get; set; }
        /// <summary>
        /// Supplied by the CascadingValue in MainLayout.
        /// </summary>
        [CascadingParameter] SharedDataService SharedData { get; set; }
        [Inject] IAccountService _accountService { get; set; }
        [Inject] ProfilePageViewModel _profilePageViewModel { get; set; }
        [Inject] ILocationService _locationService { get; set; }
        [Inject] BasicViewModel vm { get; set; }
        [Inject] INavService _navService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private OnlineOrderingPageRegistration _pageRegistration { get; set; }

        /// <summary>
        /// The sequence numbers are fixed literals in source order so the renderer's diff can match
        /// elements between renders; any inserted element needs its own unique numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "script");
            builder.AddMarkupContent(1, StickyHeaderScript);
            builder.CloseElement();
            builder.AddMarkupContent(2, "\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "page-inner-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "w-layout-blockcontainer container small w-container");

            builder.OpenElement(7, "ul");
            builder.AddAttribute(8, "role", "list");
            builder.AddAttribute(9, "class", "my-account-menu");

            builder.OpenElement(10, "li");
            builder.AddAttribute(11, "class", "mpn-item");
            builder.OpenElement(12, "a");
            builder.AddAttribute(13, "href", "/account/myOrders");
            builder.AddAttribute(14, "aria-current", "page");
            // aria-current="page" is set on the My Orders link whatever CurrentPage is.
            builder.AddAttribute(15, "class", "mpn-item-link " + (CurrentPage == AccountPages.MyOrders ? ActiveLinkClass : ""));
            builder.AddContent(16, "My Orders");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n            ");

            builder.OpenElement(18, "li");
            builder.AddAttribute(19, "class", "mpn-item");
            builder.OpenElement(20, "a");
            builder.AddAttribute(21, "href", "/account/addressBook");
            builder.AddAttribute(22, "class", "mpn-item-link " + (CurrentPage == AccountPages.MyAddressBook ? ActiveLinkClass : ""));
            builder.AddContent(23, "My Address Book");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(24, "\r\n            ");

            builder.OpenElement(25, "li");
            builder.AddAttribute(26, "class", "mpn-item");
            builder.OpenElement(27, "a");
            builder.AddAttribute(28, "href", "/account/myDetails");
            builder.AddAttribute(29, "class", "mpn-item-link " + (CurrentPage == AccountPages.MyDetails ? ActiveLinkClass : ""));
            builder.AddContent(30, "My Details");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n            ");

            builder.OpenElement(32, "li");
            builder.AddAttribute(33, "class", "mpn-item");
            builder.OpenElement(34, "a");
            builder.AddAttribute(35, "href", "/account/promotions");
            builder.AddAttribute(36, "class", "mpn-item-link " + (CurrentPage == AccountPages.MyPromotions ? ActiveLinkClass : ""));
            builder.AddContent(37, "My Promotions");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\r\n            ");

            builder.OpenElement(39, "li");
            builder.AddAttribute(40, "class", "mpn-item");
            builder.OpenElement(41, "a");
            // No preventDefault is set, so a click both runs Logout and lets the browser follow
            // the href to the root.
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Logout));
            builder.AddAttribute(43, "href", "/");
            builder.AddAttribute(44, "class", "mpn-item-link");
            builder.AddContent(45, "Logout");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(46, "\r\n        ");

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "nested-content");
            // The PageContent supplied by the account page goes here; a null fragment renders
            // nothing.
            builder.AddContent(49, PageContent);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Navigates to the base URI (empty relative path). It serves both as the sub-header back
        /// action and as the first step before the sign-in redirect.
        /// </summary>
        private void backBtnClicked()
        {
            NavigationManager.NavigateTo("", forceLoad: false);
        }
        protected override async Task OnInitializedAsync()
        {
            vm.IsBusy = true;
            // The page asked for is read before anything is awaited, since a signed-out page may
            // already send the visitor to the landing page.
            var path = "/" + NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            // Removed in Dispose; it must stay paired with that removal.
            NavigationManager.LocationChanged += LocationChanged;
            var subdomain = await SharedData.GetSubDomainName(NavigationManager.Uri);
            // When MainLayout has already stored the same subdomain, the country lookup is
            // skipped.
            if (subdomain != SharedData.SubDomainName)
            {
                await _locationService.FillOnlineOrderingSystemCountry(subdomain);
                SharedData.SubDomainName = subdomain;
            }
          
            SharedData.HasSubHeader = true;
            SharedData.PageTitle = "My Account";
            SharedData.IsLandingPage = false;
            // Passed as a delegate, so the sub-header's back action runs this layout's method and
            // returns to the root.
            SharedData.SubHeaderBackBtnAction = backBtnClicked;
            SharedData.SubHeaderBackBtnText = "Back To Menu";
            vm.PropertyHasChanged += HandlePropertyChange;

            // Set busy while checking autologin
            vm.IsBusy = true;
            var isSignedIn = await _accountService.IsSignedIn();
            if (!isSignedIn)
            {
                // After signing in the customer comes back to the account page they opened.
                var redirect = _pageRegistration.Map.Where(p => p.Value.Route as string == path).Select(p => new PageRedirect { PageViewModel = p.Key }).FirstOrDefault();

                // The layout first moves to the root and only then navigates to the sign-in view
                // model with the redirect.
                backBtnClicked();

                await _navService.NavigateTo<SignInViewModel, PageRedirect>(redirect, true);
            }

            // Busy is cleared whether or not the visitor was signed in.
            vm.IsBusy = false;
            StateHasChanged();
        }
        /// <summary>
        /// The handler is async void because it is attached to a parameterless event; the raiser
        /// cannot await it or observe its exceptions.
        /// </summary>
        private async void HandlePropertyChange()
        {
            // Use InvokeAsync to ensure the state change is UI-thread safe
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        /// <summary>
        /// Runs the profile view model's logout command with a null parameter and re-renders.
        /// Navigation after logout comes from the link's href, not from this method.
        /// </summary>
        private async Task Logout()
        {
            _profilePageViewModel.CmdLogout.Execute(null);
            StateHasChanged();
        }


        /// <summary>
        /// Does nothing, but the subscription still holds a reference to this component until
        /// Dispose removes it.
        /// </summary>
        private void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Handle the location change if needed
        }

        // Remember to unsubscribe to avoid memory leaks
        public void Dispose()
        {
            // Detaches exactly the two handlers attached in OnInitializedAsync.
            NavigationManager.LocationChanged -= LocationChanged;
            vm.PropertyHasChanged -= HandlePropertyChange;
        }

    }
}
