/*
 * Code-behind for a Blazored modal that shows one location on a map: after the first render it
 * passes the location's title, latitude and longitude to the JavaScript function initMap, and
 * close cancels the modal.
 */
using System;
using System.Threading.Tasks;
using Blazored.Modal;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.UIModels;
using Microsoft.JSInterop;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class ViewMapModal
    {
        [CascadingParameter]
        BlazoredModalInstance viewMapModal { get; set; }

        [Parameter]
        public LocationListItemUIModel ViewMapShopItem { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        async Task close()
        {
            await viewMapModal.CancelAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Run only once, after the markup is in the page.
            if(firstRender)
            {
                await JSRuntime.InvokeVoidAsync("initMap", ViewMapShopItem.LocationTitle, ViewMapShopItem.Latitude, ViewMapShopItem.Longitude);
            }
        }
    }
}
