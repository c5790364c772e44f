/*
 * Root layout that emits the sticky-header script and then a body div holding Header, an optional
 * SubHeader, the routed Body and Footer. All of it sits inside a CascadingValue that hands
 * SharedDataService to descendants such as AccountPageLayout. During initialization it resolves
 * the subdomain and loads the ordering country when that subdomain changes, keeping Body hidden
 * until this work is done. Landing-page and subdomain events from SharedDataService, and property
 * changes on the view model, each re-render the layout through InvokeAsync until Dispose detaches
 * them. After the first render it calls the JavaScript function addErrorListener.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts
{
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        private const string StickyHeaderScript = "\r\n    window.addEventListener('scroll', function() {\r\n  var headerPanel = document.querySelector('.header-inner');\r\n  if (window.scrollY > 0) {\r\n    headerPanel .classList.add('sticky');\r\n  } else {\r\n    headerPanel .classList.remove('sticky');\r\n  }\r\n});\r\n\r\n";

        [Inject] IJSRuntime JS { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] BasicViewModel vm { get; set; }
        [Inject] ILocationService _locationService { get; set; }
        [Inject] SharedDataService SharedData { get; set; }
        /// <summary>
        /// True from the start of OnInitializedAsync until the subdomain work finishes. A render
        /// that happens during those awaits shows the header and footer without the page body.
        /// </summary>
        public bool IsInitializing { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "script");
            builder.AddMarkupContent(1, StickyHeaderScript);
            builder.CloseElement();
            builder.AddMarkupContent(2, "\r\n");

            // Descendants that declare a SharedDataService cascading parameter receive this same
            // injected instance.
            builder.OpenComponent<CascadingValue<SharedDataService>>(3);
            builder.AddAttribute(4, "Value", SharedData);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                // The "homepage" class is added only while IsLandingPage is true;
                // AccountPageLayout sets it to false.
                content.AddAttribute(7, "class", SharedData.IsLandingPage ? "body homepage" : "body");
                content.OpenComponent<Header>(8);
                content.CloseComponent();
                // SubHeader appears only when a page sets HasSubHeader, as AccountPageLayout does.
                if (SharedData.HasSubHeader)
                {
                    content.OpenComponent<SubHeader>(9);
                    content.CloseComponent();
                }
                if (!IsInitializing)
                {
                    content.AddContent(10, Body);
                }
                content.OpenComponent<Footer>(11);
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            IsInitializing = true;

            vm.IsBusy = true;
            NavigationManager.LocationChanged += LocationChanged;

            var subdomain = await SharedData.GetSubDomainName(NavigationManager.Uri);
            if (subdomain != SharedData.SubDomainName)
            {
                await _locationService.FillOnlineOrderingSystemCountry(subdomain);
                SharedData.SubDomainName = subdomain;
            }

          
           
            // These handlers are attached after the subdomain assignment above, so any event
            // raised by that assignment does not reach them.
            SharedData.IsLandingPageChanged += HandleBooleanValueChanged;
            SharedData.SubDomainNameChanged += HandleStringValueChanged;
            vm.PropertyHasChanged += HandlePropertyChange;

            vm.IsBusy = false;
            IsInitializing = false;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
               // Runs once per layout instance. The function is looked up by name in the page's
               // JavaScript, and the call throws if it is not defined.
               await JS.InvokeVoidAsync("addErrorListener");
            }
        }

        
        /// <summary>
        /// The new value is ignored; any change only triggers a re-render.
        /// </summary>
        private async void HandleBooleanValueChanged(object sender, bool newValue)
        {
            // Use InvokeAsync to ensure the state change is UI-thread safe
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }
        private async void HandleStringValueChanged(object sender, string newValue)
        {
            // Use InvokeAsync to ensure the state change is UI-thread safe
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        private async void HandlePropertyChange()
        {
            // Use InvokeAsync to ensure the state change is UI-thread safe
            await InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        private void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Handle the location change if needed
        }

        // Remember to unsubscribe to avoid memory leaks
        public void Dispose()
        {
            // Removes all four handlers attached in OnInitializedAsync, so the shared service and
            // view model stop holding this layout.
            NavigationManager.LocationChanged -= LocationChanged;
            SharedData.IsLandingPageChanged -= HandleBooleanValueChanged;
            SharedData.SubDomainNameChanged -= HandleStringValueChanged;
            vm.PropertyHasChanged -= HandlePropertyChange;
        }
    }
}
