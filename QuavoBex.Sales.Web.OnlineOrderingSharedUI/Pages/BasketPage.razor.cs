/*
 * Renders the basket page at /basket from an injected bag view model. It shows one of three views:
 * a loader while the view model is busy, the order lines with service charge, total and two
 * buttons when the bag has items, or an empty-bag prompt otherwise. On initialization it
 * configures the shared sub-header, subscribes to the view model's PropertyChanged and then awaits
 * its Init. From then on, every property change re-renders the page through OnBagChanged until
 * Dispose removes the handler. "Add more items" and "Start Ordering" go to the product list
 * through the navigation service, while the review button runs the view model's checkout command.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using QuavoBex.Sales.Core.Enums;
using Microsoft.AspNetCore.Components.Routing;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages
{
    [Route("/basket")]
    public class BasketPage : ComponentBase, IDisposable
    {
        /// <summary>
        /// Cascaded from an ancestor component rather than injected; OnInitializedAsync writes to
        /// it without a null check, so the page has to be rendered under a provider of this value.
        /// </summary>
        [CascadingParameter] private SharedDataService SharedData { get; set; }
        [Inject] public INavService _navService { get; set; }
        [Inject] private BagPageViewModel _vm { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-inner-wrapper pt-3rem");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "w-layout-blockcontainer container medium mt-3rem w-container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "my-account-content-wrapper");

            // Busy takes priority over content: while IsBusy is true the bag is not rendered, even
            // if it already holds items.
            if (_vm.IsBusy)
            {
                builder.OpenComponent<WebLoader>(6);
                builder.AddAttribute(7, "IsLoading", _vm.IsBusy);
                builder.CloseComponent();
            }
            else if (_vm.Bag?.BagOrderItems?.Any() == true)
            {
                builder.AddMarkupContent(8, "<h1 class=\"h3-inner\">Your Order</h1>\r\n                    ");

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "basket-order-itemlist");
                // Every iteration reuses sequence numbers 11 to 13, as Blazor expects for one
                // source position inside a loop; the diff then matches templates to items by their
                // position in the list.
                foreach (BagOrderItemUIModel item in _vm.Bag.BagOrderItems)
                {
                    builder.OpenComponent<BasketItemsDataTemplate>(11);
                    builder.AddAttribute(12, "orderItem", item);
                    // The quantity is converted to double before it is passed, so the template's
                    // parameter receives a double whatever numeric type the item stores.
                    builder.AddAttribute(13, "ProductQuantity", (double)item.ProductQuantity);
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.AddMarkupContent(14, "\r\n                    ");

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "basket-total-price");
                builder.AddContent(17, _vm.ServiceChargelblText);
                builder.AddContent(18, " ");
                builder.OpenElement(19, "span");
                builder.AddAttribute(20, "class", "basket-total-price-val");
                builder.AddContent(21, _vm.Currency);
                // The currency text and the amount are added with nothing between them, and "0.00"
                // always gives two decimals, so a charge of 1.5 with currency "€" renders as
                // "€1.50"; the decimal separator follows the current culture.
                builder.AddContent(22, _vm.ServiceCharge.ToString("0.00"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(23, "\r\n                    ");

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "basket-total-price");
                builder.AddContent(26, "Total Price ");
                builder.OpenElement(27, "span");
                builder.AddAttribute(28, "class", "basket-total-price-val");
                builder.AddContent(29, _vm.Currency);
                // Same format as the service charge: a total of 12 renders as 12.00 right after
                // the currency text.
                builder.AddContent(30, _vm.Total.ToString("0.00"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(31, "\r\n                    ");

                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "basket-controls");

                builder.OpenElement(34, "button");
                // GoToProductList returns a Task, so the event callback awaits the navigation
                // before Blazor re-renders this component.
                builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToProductList));
                builder.AddAttribute(36, "class", "btn-primary-inverted default-padding w-inline-block");
                builder.AddMarkupContent(37, "<div class=\"btn-icon d-flex w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M248 72c0-13.3-10.7-24-24-24s-24 10.7-24 24V232H40c-13.3 0-24 10.7-24 24s10.7 24 24 24H200V440c0 13.3 10.7 24 24 24s24-10.7 24-24V280H408c13.3 0 24-10.7 24-24s-10.7-24-24-24H248V72z\"></path></svg></div>\r\n                            ");
                builder.AddMarkupContent(38, "<div class=\"btn-text\">Add more items</div>");
                builder.CloseElement();
                builder.AddMarkupContent(39, "\r\n                        ");

                builder.OpenElement(40, "button");
                builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Checkout));
                builder.AddAttribute(42, "class", "btn-primary mw-380 w-inline-block");
                builder.AddMarkupContent(43, "<div class=\"btn-text ms-auto\">Review Your Order</div>\r\n                            ");
                builder.AddMarkupContent(44, "<div class=\"btn-icon d-flex ms-1rem w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M440.6 273.4c4.7-4.5 7.4-10.8 7.4-17.4s-2.7-12.8-7.4-17.4l-176-168c-9.6-9.2-24.8-8.8-33.9 .8s-8.8 24.8 .8 33.9L364.1 232 24 232c-13.3 0-24 10.7-24 24s10.7 24 24 24l340.1 0L231.4 406.6c-9.6 9.2-9.9 24.3-.8 33.9s24.3 9.9 33.9 .8l176-168z\"></path></svg></div>");
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(45, "<h1 class=\"h3-inner\">Fill me up</h1>\r\n                    ");
                builder.OpenElement(46, "input");
                builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToProductList));
                builder.AddAttribute(48, "type", "button");
                builder.AddAttribute(49, "value", "Start Ordering");
                builder.AddAttribute(50, "class", "btn-primary _w-100 w-button mt-3rem");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Goes to the product list view model through the navigation service with a null first
        /// argument and true as the second; shared by the "Add more items" and "Start Ordering"
        /// buttons.
        /// </summary>
        private Task GoToProductList()
        {
            return _navService.NavigateTo<ProductListViewModel, List<HeaderCategoriesListItemUIModel>>(null, true);
        }

        /// <summary>
        /// Runs the view model's checkout command with false as its argument; nothing is awaited
        /// here, so any state the command changes reaches the page only through PropertyChanged and
        /// OnBagChanged.
        /// </summary>
        private void Checkout()
        {
            _vm.CmdCheckout.Execute(false);
        }

        /// <summary>
        /// Stored in SharedData as the sub-header back button action; it navigates by URL with
        /// NavigationManager instead of going through the navigation service.
        /// </summary>
        private void backBtnClicked()
        {
            NavigationManager.NavigateTo("/menu");
        }
        protected override async Task OnInitializedAsync()
        {
            // The shared header settings are written before the await, so they apply from the
            // first render of this page.
            SharedData.HasSubHeader = true;
            SharedData.PageTitle = "Basket";
            SharedData.IsLandingPage = false;
            SharedData.SubHeaderBackBtnAction = backBtnClicked;
            SharedData.SubHeaderBackBtnText = "Back To Menu";
            // The lines' counters change the bag through the view model, which then tells the page.
            _vm.PropertyChanged += OnBagChanged;
            // The handler is attached before Init is awaited, so property changes raised while
            // Init loads the bag already re-render the page.
            await _vm.Init();
        }

        /// <summary>
        /// Any property change re-renders, whatever e.PropertyName is. InvokeAsync runs
        /// StateHasChanged on the renderer's synchronization context, which is needed when the
        /// event is raised from another thread or after an await inside the view model.
        /// </summary>
        private void OnBagChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Removes the handler added in OnInitializedAsync; if the view model outlives the page,
        /// leaving it attached would keep this page referenced and keep calling into it after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            _vm.PropertyChanged -= OnBagChanged;
        }
    }
}
