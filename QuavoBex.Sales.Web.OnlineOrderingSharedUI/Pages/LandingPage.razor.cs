/*
 * Renders the root page: a welcome heading, sales channel buttons and, once a channel is selected,
 * a postcode search, a "use my location" link and nearby stores. Data comes from an injected
 * locations view model, which OnInitializedAsync loads through GetOnlineOrderingBasicData after
 * marking the shared header as the landing page. A loader replaces the content while
 * SalesChannelList is null. Actions go back to the view model: choosing a channel runs
 * CmdItemSelect, the postcode forms and location link run CmdNearestGeoLocation, and choosing a
 * store calls ExecuteSetLocation.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using QuavoBex.Sales.Core.Enums;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Rendering;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages
{
    [Route("/")]
    public class LandingPage : ComponentBase
    {
        [CascadingParameter] private SharedDataService SharedData { get; set; }
        [Inject] IJSRuntime _jsRuntime { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] LocationsViewModel vm { get; set; }
        /// <summary>
        /// Holds the last committed postcode text; the desktop and mobile inputs both read from and
        /// write to it, so a value entered in one appears in the other on the next render.
        /// </summary>
        private string PostCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h1");
            builder.AddAttribute(1, "class", "homepage-heading");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "homepage-heading-span");
            builder.AddContent(4, vm.HomePageWelcomingMsg);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n\r\n\r\n");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "store-selector");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "store-selector-container");

            // This loader takes IsBusy from the view model on every render, independently of the
            // loader below that depends on SalesChannelList.
            builder.OpenComponent<WebLoader>(10);
            builder.AddAttribute(11, "IsLoading", vm.IsBusy);
            builder.CloseComponent();

            // While SalesChannelList is null, a loader with IsLoading forced to true replaces the
            // channel buttons and the search sections.
            if (vm.SalesChannelList == null)
            {
                builder.OpenComponent<WebLoader>(12);
                builder.AddAttribute(13, "IsLoading", true);
                builder.CloseComponent();
            }
            else
            {
                // The helper methods use sequence numbers that overlap neither this method's nor
                // each other's, since they all write frames into the same builder.
                RenderSalesChannels(builder);
                // Search and store list appear only after a channel is chosen; a
                // SelectedSalesChannelID of zero or below counts as no selection.
                if (vm.SelectedSalesChannelID > 0)
                {
                    RenderLocationSearch(builder);
                    RenderNearestStores(builder);
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderSalesChannels(RenderTreeBuilder builder)
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "first-part");
            builder.OpenElement(16, "h3");
            builder.AddAttribute(17, "class", "h3 text-center");
            builder.AddContent(18, vm.ShopLabelText);
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n                ");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "id", "w-node-d65949cc-9e10-ad57-d57d-e45514244d03-ae89c1dd");
            builder.AddAttribute(22, "class", "w-layout-layout quick-stack wf-layout-layout");
            // Each button's lambda captures its own saleschannel, because a C# foreach variable is
            // fresh on every iteration, so clicking any button selects that button's channel.
            foreach (SalesChannel saleschannel in vm.SalesChannelList)
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "id", "w-node-_1bf25779-1b1d-43c1-dc8c-4d3ca9adfb32-ae89c1dd");
                builder.AddAttribute(25, "class", "w-layout-cell");
                builder.OpenElement(26, "a");
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectSalesChannel(saleschannel)));
                // Only the button whose ID equals SelectedSalesChannelID gets the active class;
                // with channels 1 and 2 and channel 2 selected, the second button renders as
                // "big-button active" and the first as "big-button".
                builder.AddAttribute(28, "class", vm.SelectedSalesChannelID == saleschannel.SalesChannelID ? "big-button active" : "big-button");
                builder.AddContent(29, saleschannel.ChannelName);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderLocationSearch(RenderTreeBuilder builder)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "second-part");
            builder.OpenElement(32, "h4");
            builder.AddAttribute(33, "class", "h4 text-center");
            builder.AddContent(34, vm.LocationSearchButtonText);
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n                    ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "search-form-block search-form-desktop w-form");
            builder.OpenElement(38, "form");
            // Both forms submit through their onsubmit handler, so Enter in either field searches.
            // The mobile form's button is a plain type="button" click that makes the same call.
            builder.AddAttribute(39, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, Sumbit));
            builder.AddAttribute(40, "id", "wf-form-Postcode-Form");
            builder.AddAttribute(41, "name", "wf-form-Postcode-Form");
            builder.AddAttribute(42, "data-name", "Postcode Form");
            builder.AddAttribute(43, "method", "get");
            builder.AddAttribute(44, "class", "search-form");
            builder.AddAttribute(45, "data-wf-page-id", "64b66dccc12b3ec8ae89c1dd");
            builder.AddAttribute(46, "data-wf-element-id", "049ee012-ac32-f3a1-1e2b-f55482b86834");
            builder.OpenElement(47, "input");
            builder.AddAttribute(48, "type", "text");
            builder.AddAttribute(49, "class", "search-form-field w-input");
            builder.AddAttribute(50, "maxlength", "256");
            builder.AddAttribute(51, "name", "PostCodeEntry");
            builder.AddAttribute(52, "data-name", "Postcode");
            builder.AddAttribute(53, "placeholder", "Enter your postcode e.g. AB1 2CD");
            builder.AddAttribute(54, "id", "Postcode");
            // The value attribute is formatted from PostCode and onchange writes back through
            // SetPostCode, which is the hand-written form of @bind; SetUpdatesAttributeName tells
            // the renderer that the browser changes value itself, so the diff stays consistent
            // with what the user typed.
            builder.AddAttribute(55, "value", BindConverter.FormatValue(PostCode));
            builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, SetPostCode, PostCode));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(57, "\r\n                            ");
            builder.AddMarkupContent(58, "<button type=\"submit\" data-wait=\"Please wait...\" class=\"search-form-button w-button\">Submit</button>");
            builder.CloseElement();
            builder.AddMarkupContent(59, "\r\n                        ");
            builder.AddMarkupContent(60, "<div class=\"form-success-message w-form-done\"><div>Form success message - please ignore</div></div>");
            // The view model's postcode message is shown under the desktop form only when
            // non-empty; the mobile form repeats the same check further down.
            if (!string.IsNullOrEmpty(vm.PostCodeInputStateMsg))
            {
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "form-error-message");
                builder.OpenElement(63, "div");
                builder.AddContent(64, vm.PostCodeInputStateMsg);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(65, "\r\n                    ");

            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "search-form-block search-form-mobile w-form");
            builder.OpenElement(68, "form");
            builder.AddAttribute(117, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, Sumbit));
            builder.AddAttribute(69, "id", "email-form");
            builder.AddAttribute(70, "name", "email-form");
            builder.AddAttribute(71, "data-name", "Email Form");
            builder.AddAttribute(72, "method", "get");
            builder.AddAttribute(73, "class", "search-form");
            builder.AddAttribute(74, "data-wf-page-id", "64b66dccc12b3ec8ae89c1dd");
            builder.AddAttribute(75, "data-wf-element-id", "b0da9371-8a1c-c24d-27aa-49040b41a44e");
            builder.OpenElement(76, "input");
            builder.AddAttribute(77, "type", "text");
            builder.AddAttribute(78, "class", "search-form-field w-input");
            builder.AddAttribute(79, "maxlength", "256");
            builder.AddAttribute(80, "name", "name");
            builder.AddAttribute(81, "data-name", "Name");
            builder.AddAttribute(82, "placeholder", "Enter your postcode");
            builder.AddAttribute(83, "id", "name");
            builder.AddAttribute(84, "value", BindConverter.FormatValue(PostCode));
            builder.AddAttribute(85, "onchange", EventCallback.Factory.CreateBinder(this, SetPostCode, PostCode));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(86, "\r\n                            ");
            builder.OpenElement(87, "button");
            builder.AddAttribute(88, "type", "button");
            builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Sumbit));
            builder.AddAttribute(90, "data-wait", "Please wait...");
            builder.AddAttribute(91, "class", "search-form-button w-button");
            builder.AddContent(92, "Submit");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(93, "\r\n                        ");
            builder.AddMarkupContent(94, "<div class=\"w-form-done\"><div>Thank you! Your submission has been received!</div></div>");
            if (!string.IsNullOrEmpty(vm.PostCodeInputStateMsg))
            {
                builder.OpenElement(95, "div");
                builder.AddAttribute(96, "class", "w-form-fail");
                builder.OpenElement(97, "div");
                builder.AddContent(98, vm.PostCodeInputStateMsg);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(99, "\r\n                    ");

            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "align-center");
            builder.OpenElement(102, "a");
            builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UseMyLocation));
            builder.AddAttribute(104, "class", "use-my-location-link w-inline-block");
            builder.AddMarkupContent(105, "<div class=\"use-my-location-img w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 0c13.3 0 24 10.7 24 24V65.5C366.8 76.3 435.7 145.2 446.5 232H488c13.3 0 24 10.7 24 24s-10.7 24-24 24H446.5C435.7 366.8 366.8 435.7 280 446.5V488c0 13.3-10.7 24-24 24s-24-10.7-24-24V446.5C145.2 435.7 76.3 366.8 65.5 280H24c-13.3 0-24-10.7-24-24s10.7-24 24-24H65.5C76.3 145.2 145.2 76.3 232 65.5V24c0-13.3 10.7-24 24-24zM112 256a144 144 0 1 0 288 0 144 144 0 1 0 -288 0zm192 0a48 48 0 1 0 -96 0 48 48 0 1 0 96 0zm-144 0a96 96 0 1 1 192 0 96 96 0 1 1 -192 0z\"></path></svg></div>\r\n                            ");
            builder.AddMarkupContent(106, "<div class=\"use-my-location-text\">Use my location</div>");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderNearestStores(RenderTreeBuilder builder)
        {
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "third-part");
            // A null or empty Locations list renders an empty div inside the third-part container,
            // with no heading.
            if (vm.Locations != null && vm.Locations.Count > 0)
            {
                builder.AddMarkupContent(109, "<h3 class=\"h3-fancy\">Your nearest Stores</h3>\r\n                        ");
                builder.OpenElement(110, "ul");
                builder.AddAttribute(111, "role", "list");
                builder.AddAttribute(112, "class", "search-shop-list");
                // Only locations with a ProviderLocationID above zero are listed; if every
                // location fails that test, the heading still shows above an empty list.
                List<LocationListItemUIModel> shops = vm.Locations?.Where(x => x.ProviderLocationID > 0).ToList() ?? new List<LocationListItemUIModel>();
                foreach (LocationListItemUIModel shop in shops)
                {
                    builder.OpenComponent<ShopListDataTemplate>(113);
                    builder.AddAttribute(114, "ShopItem", shop);
                    // ExecuteSetLocation is wrapped as an EventCallback<int>, so the template
                    // supplies the int when a shop is chosen and this page re-renders after the
                    // call.
                    builder.AddAttribute(115, "OnLocationSelect", EventCallback.Factory.Create<int>(this, vm.ExecuteSetLocation));
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(116, "<div></div>");
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Runs the channel selection command with the chosen ID, then requests a render straight
        /// away; the event callback would also re-render once the handler returns.
        /// </summary>
        private void SelectSalesChannel(SalesChannel saleschannel)
        {
            vm.CmdItemSelect.Execute(saleschannel.SalesChannelID);
            StateHasChanged();
        }

        /// <summary>
        /// Target of both inputs' change binders; it only stores the text, and no search runs until
        /// Sumbit.
        /// </summary>
        private void SetPostCode(string value)
        {
            PostCode = value;
        }

        /// <summary>
        /// Runs the same nearest-location command as Sumbit, but with an empty string instead of
        /// the typed postcode, so the argument is the only difference between the two requests.
        /// </summary>
        private void UseMyLocation()
        {
            vm.CmdNearestGeoLocation.Execute(string.Empty);
        }

        /// <summary>
        /// The shared header state is set before the data load is awaited, so the landing layout
        /// applies from the first render while the loader is showing.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            SharedData.IsLandingPage = true;
            SharedData.PageTitle = "Landing Page";
            SharedData.HasSubHeader = false;
            await vm.GetOnlineOrderingBasicData();
        }
        /// <summary>
        /// Sends the current PostCode to the nearest-location command; since PostCode is filled by
        /// onchange, it holds the last committed text and is null if nothing has been entered yet.
        /// </summary>
        private void Sumbit()
        {
            vm.CmdNearestGeoLocation.Execute(PostCode);
        }
    }
}
