/*
 * Renders one category entry of a menu navigation list and keeps the page scrolled to the element
 * named by the URL fragment. Clicking the entry raises OnCategorySelect with the category's
 * ItemID. After every render and every navigation, the fragment is read and passed to a JavaScript
 * function that scrolls to that id. The LocationChanged handler added in OnInitialized is removed
 * in Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    public class CategoriesListDataTemplate : ComponentBase, IDisposable
    {
        [Parameter]
        public HeaderCategoriesListItemUIModel CategoryItem { get; set; }


        [Parameter]
        public EventCallback<int> OnCategorySelect { get; set; }


        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private string url;
        protected override void OnInitialized()
        {
            url = NavManager.Uri.Split("#").First();
            NavManager.LocationChanged += OnLocationChanged;

        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await ScrollToFragment();
        }

        private async void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            await ScrollToFragment();
        }

        public void Dispose()
        {
            NavManager.LocationChanged -= OnLocationChanged;
        }

        private Task SelectCategory(int ItemID)
        {
            return OnCategorySelect.InvokeAsync(ItemID);
        }

        /// <summary>
        /// Given "#12:~:text=x", the leading '#' is removed and everything from ":~:" on is cut,
        /// leaving "12". An empty fragment or a bare "#" calls no script.
        /// </summary>
        private async Task ScrollToFragment()
        {
            var uri = new Uri(NavManager.Uri);
            var fragment = uri.Fragment;
            if (fragment.StartsWith('#'))
            {
                var elementId = fragment.Substring(1);
                var index = elementId.IndexOf(":~:", StringComparison.Ordinal);
                if (index > 0)
                {
                    elementId = elementId.Substring(0, index);
                }

                if (!string.IsNullOrEmpty(elementId))
                {
                    await JSRuntime.InvokeVoidAsync("BlazorScrollToIdForPagesONLY", elementId);
                }
            }
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {

            __builder.OpenElement(0, "li");
            __builder.AddAttribute(1, "class", "mpn-item");
            __builder.OpenElement(2, "a");
            __builder.AddAttribute(3, "data-id", $"{url}#{CategoryItem.ItemID}");
            __builder.AddAttribute(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectCategory(CategoryItem.ItemID)));
            __builder.AddAttribute(5, "class", "mpn-item-link");
            __builder.AddContent(6, CategoryItem.CategoryName);
            __builder.CloseElement();
            __builder.CloseElement();

        }
    }
}
