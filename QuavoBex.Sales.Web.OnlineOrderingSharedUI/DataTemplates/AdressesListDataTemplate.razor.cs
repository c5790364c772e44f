/*
 * Renders one saved address as a card and wires its three buttons to the injected address view
 * model and navigation service. The card shows the location name, two address lines, town, county
 * and post code from CustomerLocations. While the view model reports itself busy, a loader
 * component is placed ahead of the card. The default and delete actions both await Init with this
 * card's AddressID before acting, so the view model is set up for this address first. Editing
 * instead hands the AddressID to the navigation service.
 */
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    public class AdressesListDataTemplate : ComponentBase
    {
        /// <summary>
        /// Must be set before the first render, because BuildRenderTree reads its members without a
        /// null check.
        /// </summary>
        [Parameter]
        public PersonalDetailsLocationItemUIModel CustomerLocations { get; set; }

        [Inject]
        public AddEditAddressPageViewModel _vm { get; set; }

        [Inject]
        public INavService navService { get; set; }

        [CascadingParameter]
        private IModalService Modal { get; set; }

        /// <summary>
        /// Runs for the button labelled Delete. Init is awaited before the archive command
        /// executes, so the command runs only after the view model has been set up with this card's
        /// AddressID. The command itself is passed null, so this card's address reaches the view
        /// model only through Init.
        /// </summary>
        private async Task ArchiveAddress()
        {

            await _vm.Init(CustomerLocations.AddressID);
            _vm.CmdArchiveOnlineOrderingAddress.Execute(null);
        }

        /// <summary>
        /// Used by the Make Default button, which is rendered only for non-primary addresses. The
        /// order matches ArchiveAddress: first Init with this card's AddressID, then
        /// MarkAddressAsPrimary. Both are awaited, so the click's task completes only after both
        /// finish.
        /// </summary>
        private async Task MarkAddressAsPrimary()
        {
            await _vm.Init(CustomerLocations.AddressID);
            await _vm.MarkAddressAsPrimary();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {

            // IsBusy is read only when the component renders. IsLoading is given the same value,
            // so it is true whenever the loader is present.
            if (_vm.IsBusy)
            {
                __builder.OpenComponent<Web.OnlineOrderingSharedUI.Components.WebLoader>(0);
                __builder.AddAttribute(1, "IsLoading", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_vm.IsBusy));
                __builder.CloseComponent();
            }
            // Sequence numbers are fixed per source position and let the renderer match elements
            // between renders. Keep them unique and increasing in source order, and never derive
            // them from runtime values.
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "maal-item");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "id", "w-node-_57a666fe-c7a6-7511-3900-dcdcf7604bee-5a5914a9");
            __builder.AddAttribute(6, "class", "w-layout-layout maal-stack wf-layout-layout");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "id", "w-node-_57a666fe-c7a6-7511-3900-dcdcf7604bef-5a5914a9");
            __builder.AddAttribute(9, "class", "w-layout-cell maal-stack-cell");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "maal-default-badge");
            __builder.AddContent(12, CustomerLocations.LocationName);
            __builder.CloseElement();
            __builder.AddMarkupContent(13, "\r\n            ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "maal-name");
            __builder.AddContent(16, CustomerLocations.AddressDetailsOne);
            __builder.CloseElement();
            __builder.AddMarkupContent(17, "\r\n            ");
            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "maal-address");
            __builder.AddContent(20, CustomerLocations.AddressDetailsTwo);
            __builder.CloseElement();
            __builder.AddMarkupContent(21, "\r\n            ");
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "maal-name");
            __builder.AddContent(24, CustomerLocations.TownCity);
            __builder.CloseElement();
            __builder.AddMarkupContent(25, "\r\n            ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "maal-name");
            __builder.AddContent(28, CustomerLocations.County);
            __builder.CloseElement();
            __builder.AddMarkupContent(29, "\r\n            ");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "maal-name");
            __builder.AddContent(32, CustomerLocations.PostCode);
            __builder.CloseElement();
            // Closes the first cell, which holds the text details; the next cell holds the
            // buttons. The last three closes at the end of the method close the button cell, the
            // stack and the card.
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\r\n        ");
            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "id", "w-node-_57a666fe-c7a6-7511-3900-dcdcf7604bf0-5a5914a9");
            __builder.AddAttribute(36, "class", "w-layout-cell maal-stack-cell");
            // The two branches use different sequence numbers, 37 against 38 to 41. This lets the
            // renderer treat the disabled Default Address button and the live Make Default button
            // as different content when an address changes status.
            if (CustomerLocations.IsPrimaryLocation)
            {
                __builder.AddMarkupContent(37, "<button disabled class=\"btn-white w-inline-block\"><div class=\"btn-text\">Default Address</div></button>");
            }
            else
            {

                __builder.OpenElement(38, "button");
                // The handler is created through EventCallback.Factory with this component as
                // receiver, so the card re-renders once the handler's task completes.
                __builder.AddAttribute(39, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                {
                    await MarkAddressAsPrimary();
                    return;
                }));
                __builder.AddAttribute(40, "class", "btn-white w-inline-block");
                __builder.AddMarkupContent(41, "<div class=\"btn-text\">Make Default</div>");
                __builder.CloseElement();
            }
            __builder.OpenElement(42, "button");
            __builder.AddAttribute(43, "type", "button");
            __builder.AddAttribute(44, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                // Passes the AddressID and true to NavigateTo for the address page view model. The
                // data-src, data-fancybox and href attributes below are emitted as plain markup,
                // and nothing in this class reads them.
                await navService.NavigateTo<AddEditAddressPageViewModel, int>(CustomerLocations.AddressID, true);
                return;
            }));
            __builder.AddAttribute(45, "data-src", "#modal-edit-address");
            __builder.AddAttribute(46, "data-fancybox", "");
            __builder.AddAttribute(47, "href", "#");
            __builder.AddAttribute(48, "class", "btn-white w-inline-block");
            __builder.AddMarkupContent(49, "<div class=\"btn-icon d-flex w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M441 58.9L453.1 71c9.4 9.4 9.4 24.6 0 33.9L424 134.1 377.9 88 407 58.9c9.4-9.4 24.6-9.4 33.9 0zM209.8 256.2L344 121.9 390.1 168 255.8 302.2c-2.9 2.9-6.5 5-10.4 6.1l-58.5 16.7 16.7-58.5c1.1-3.9 3.2-7.5 6.1-10.4zM373.1 25L175.8 222.2c-8.7 8.7-15 19.4-18.3 31.1l-28.6 100c-2.4 8.4-.1 17.4 6.1 23.6s15.2 8.5 23.6 6.1l100-28.6c11.8-3.4 22.5-9.7 31.1-18.3L487 138.9c28.1-28.1 28.1-73.7 0-101.8L474.9 25C446.8-3.1 401.2-3.1 373.1 25zM88 64C39.4 64 0 103.4 0 152V424c0 48.6 39.4 88 88 88H360c48.6 0 88-39.4 88-88V312c0-13.3-10.7-24-24-24s-24 10.7-24 24V424c0 22.1-17.9 40-40 40H88c-22.1 0-40-17.9-40-40V152c0-22.1 17.9-40 40-40H200c13.3 0 24-10.7 24-24s-10.7-24-24-24H88z\"></path></svg></div>\r\n                ");
            __builder.AddMarkupContent(50, "<div class=\"btn-text\">Edit</div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(51, "\r\n\r\n            ");
            __builder.OpenElement(52, "button");
            __builder.AddAttribute(53, "class", "btn-white-inverted w-inline-block");
            // The button labelled Delete is bound straight to ArchiveAddress.
            __builder.AddAttribute(54, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ArchiveAddress));
            __builder.AddMarkupContent(55, "<div class=\"btn-icon d-flex w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M170.5 51.6L151.5 80h145l-19-28.4c-1.5-2.2-4-3.6-6.7-3.6H177.1c-2.7 0-5.2 1.3-6.7 3.6zm147-26.6L354.2 80H368h48 8c13.3 0 24 10.7 24 24s-10.7 24-24 24h-8V432c0 44.2-35.8 80-80 80H112c-44.2 0-80-35.8-80-80V128H24c-13.3 0-24-10.7-24-24S10.7 80 24 80h8H80 93.8l36.7-55.1C140.9 9.4 158.4 0 177.1 0h93.7c18.7 0 36.2 9.4 46.6 24.9zM80 128V432c0 17.7 14.3 32 32 32H336c17.7 0 32-14.3 32-32V128H80zm80 64V400c0 8.8-7.2 16-16 16s-16-7.2-16-16V192c0-8.8 7.2-16 16-16s16 7.2 16 16zm80 0V400c0 8.8-7.2 16-16 16s-16-7.2-16-16V192c0-8.8 7.2-16 16-16s16 7.2 16 16zm80 0V400c0 8.8-7.2 16-16 16s-16-7.2-16-16V192c0-8.8 7.2-16 16-16s16 7.2 16 16z\"></path></svg></div>\r\n                ");
            __builder.AddMarkupContent(56, "<div class=\"btn-text\">Delete</div>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
