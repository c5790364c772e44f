/*
 * Shows one product in a modal and checks its option choices before adding it to the cart. On
 * start, the injected view model is loaded for ProductID. Its cancel and confirm option events are
 * routed to one handler, which unchecks the cancelled item or clears the group's error message.
 * Adding to the cart runs the option check first. The check stops at the first failing group,
 * writes that group's message, asks the page through JavaScript interop to scroll to it, and
 * re-renders so the message shows.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class ProductDetailsModal
    {
        #region Injections

        [CascadingParameter] BlazoredModalInstance productDetailsModal { get; set; }
        [CascadingParameter] private IModalService Modal { get; set; }
        [Parameter] public int ProductID { get; set; }
        [Inject] IJSRuntime JSRuntime { get; set; }

        [Inject] INavService _navService { get; set; }

        [Inject] ProductDetailsPageViewModel vm { get; set; }

        #endregion

        #region Backing Fields

        /// <summary>
        /// The result of the last validation; each validation starts it valid again, so a result
        /// from an earlier one does not stay.
        /// </summary>
        bool formValid = true;

        #endregion

        #region Rendering

        /// <summary>
        /// Renders the modal layout, passing this component's page content fragment as its
        /// PageContent parameter.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<ModalLayout>(0);
            __builder.AddAttribute(1, "PageContent", new RenderFragment(PageContentFragment));
            __builder.CloseComponent();
        }

        #endregion

        #region Lifecycle Events

        protected async override Task OnInitializedAsync()
        {
            // The handlers are attached only after Init finishes, so events the view model raises
            // during Init don't reach them.
            await vm.Init(ProductID);

            // Both events pass the option item to one handler, with an action string that picks
            // its branch.
            vm.CancelOptionPopup += (optionItemUIModel) =>
            {
                OnOptionPopupActionChange(optionItemUIModel, "cancel");
            };

            vm.ChangeOptionState += (optionItemUIModel) =>
            {
                OnOptionPopupActionChange(optionItemUIModel, "confirm");
            };
        }

        #endregion

        #region Methods

        async Task addToCart()
        {

            // The cart command runs only when every option group passes; otherwise nothing is
            // added and the message set by the check is shown.
            if (await OptionValidation())
            {

                await vm.ExecuteAddToCartClickedCommand();
            }

        }

        /// <summary>
        /// Copies the counter's value into the view model's quantity; no range check is made here.
        /// </summary>
        void counterValueChanged(int value)
        {

            vm.ProductQuantity = value;
        }

        async Task close()
        {
            // Cancels the cascaded modal instance this component is shown in.
            await productDetailsModal.CancelAsync();
        }

        /// <summary>
        /// Shows at most one message per call, for the first failing group in list order, and
        /// returns whether all groups passed.
        /// </summary>
        private async Task<bool> OptionValidation()
        {
            formValid = true;

            foreach (var productOption in vm.Product.ProductOptions)
            {

                // Forced groups need a selection and count the summed Quantity of selected items;
                // for example, quantities 2 and 1 give 3, so a NumberOfChoices of 4 fails with the
                // minimum message.
                if (productOption.ForcedChoice)
                {
                    if (productOption.OptionItems.Any(item => item.IsSelected))
                    {

                        var selectedChoices = productOption.OptionItems.Where(item => item.IsSelected).Sum(item => item.Quantity);

                        if (selectedChoices < productOption.NumberOfChoices)
                        {
                            formValid = false;
                            productOption.SelectOptionRequiredErrorMsg = $"Min Number of selection {productOption.NumberOfChoices} items";
                            // The group title is the one argument passed to the page's ScrollTo
                            // function.
                            await JSRuntime.InvokeVoidAsync("ScrollTo", new[] { productOption.Title });
                            break;

                        }

                        else if (selectedChoices > productOption.MaxNumber)
                        {
                            formValid = false;
                            productOption.SelectOptionRequiredErrorMsg = $"Max Number of selection {productOption.MaxNumber} items";
                            await JSRuntime.InvokeVoidAsync("ScrollTo", new[] { productOption.Title });
                            break;

                        }
                        // A passing group sets the flag back to valid before the next group is
                        // checked.
                        formValid = true;

                    }
                    else
                    {
                        // The group's message is written again, as a confirmed choice may have
                        // cleared it.
                        productOption.SelectOptionRequiredErrorMsg = $"{productOption.Title} is required";
                        formValid = false;
                        await JSRuntime.InvokeVoidAsync("ScrollTo", new[] { productOption.Title });
                        break;
                    }

                }
                else
                {
                    // Optional groups with no selection pass; with a selection, the number of
                    // selected items, not their quantities, is held to the same minimum and
                    // maximum.
                    if (productOption.OptionItems.Any(item => item.IsSelected))
                    {

                        var selectedChoices = productOption.OptionItems.Where(item => item.IsSelected).Count();

                        if (selectedChoices < productOption.NumberOfChoices)
                        {
                            formValid = false;
                            productOption.SelectOptionRequiredErrorMsg = $"Min Number of selection {productOption.NumberOfChoices} items";
                            await JSRuntime.InvokeVoidAsync("ScrollTo", new[] { productOption.Title });
                            break;

                        }

                        else if (selectedChoices > productOption.MaxNumber)
                        {
                            formValid = false;
                            productOption.SelectOptionRequiredErrorMsg = $"Max Number of selection {productOption.MaxNumber} items";
                            await JSRuntime.InvokeVoidAsync("ScrollTo", new[] { productOption.Title });
                            break;

                        }
                        formValid = true;
                    }
                }
            }

            // Re-renders so the messages written on the groups appear.
            StateHasChanged();
            return formValid;
        }





        /// <summary>
        /// Acts on the first group whose title equals the item's ParentTitle; other action strings
        /// change nothing but still re-render.
        /// </summary>
        private void OnOptionPopupActionChange(OptionItemUIModel optionItemUIModel, string actionType)
        {

            if (actionType == "cancel")

            {
                foreach (var Option in vm.Product.ProductOptions)
                {
                    if (Option.Title == optionItemUIModel.ParentTitle)
                    {
                        // Cancel unchecks the item with the same OptionID in that group, using
                        // IsChecked rather than IsSelected.
                        Option.OptionItems.FirstOrDefault(op => op.OptionID == optionItemUIModel.OptionID).IsChecked = false;

                        break;
                    }
                }
            }

            else if (actionType == "confirm")
            {
                foreach (var Option in vm.Product.ProductOptions)
                {
                    if (Option.Title == optionItemUIModel.ParentTitle)
                    {
                        // Confirm clears the group's message; the next validation writes it again
                        // if the group still fails.
                        Option.SelectOptionRequiredErrorMsg = "";
                        break;
                    }
                }
            }



            StateHasChanged();

        }
        #endregion
    }
}
