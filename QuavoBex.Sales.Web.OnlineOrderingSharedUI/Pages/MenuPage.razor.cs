/*
 * Menu page component that marks the shared page state as a non-landing page with no sub-header
 * and loads the product list view model. It uses JavaScript interop to scroll to a chosen category
 * and to attach a throttled scroll handler to an element.
 */
#pragma warning disable 1591

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Rendering;
    using QuavoBex.Sales.Core.UIModels;
    using QuavoBex.Sales.Core.ViewModels;
    using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
    using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;

    public partial class MenuPage : ComponentBase
    {
        #region Members
        #endregion
        #region Private Properties

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private ProductListViewModel vm { get; set; }

        [CascadingParameter]
        private SharedDataService SharedData { get; set; }

        private ElementReference scrollElement;
        DotNetObjectReference<MenuPage> selfReference;
        #endregion

        protected override async Task OnInitializedAsync()
        {
            // These values are set before the await, so they already apply on the first render
            // that Blazor does while the view model is still loading.
            SharedData.HasSubHeader = false;
            SharedData.PageTitle = "Menu Page";
            SharedData.IsLandingPage = false;

            await vm.Init();
        }

        /// <summary>
        /// Being async void, the caller cannot await this or catch an exception from the interop
        /// call. The category ID is passed to the script as the target.
        /// </summary>
        async void SelectCategory(int categoryID)
        {
            await JSRuntime.InvokeVoidAsync("BlazorScrollToIdForPagesONLY", categoryID);
        }

        public void Dispose()
        {
            // The null check is needed because the reference exists only after createScrollEvent
            // has run.
            selfReference?.Dispose();
        }

        async void createScrollEvent()
        {
            selfReference = DotNetObjectReference.Create(this);
            int throttleTimeout = 500;
            // scrollElement must already be bound to a rendered element when this runs.
            await JSRuntime.InvokeVoidAsync("onDivScroll", scrollElement, throttleTimeout);
        }
    }
}
#pragma warning restore 1591
