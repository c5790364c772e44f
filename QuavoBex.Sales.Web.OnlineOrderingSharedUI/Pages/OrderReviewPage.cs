/*
 * Renders the online-ordering order review page in one of three states, all driven by an injected
 * checkout view model. While the model is busy it shows a loader. When a bag with items is loaded
 * it shows an editable review with totals, tip controls, time and address pickers, notes and a
 * Checkout button. When there is no bag but an OrderID is in the route, it shows a read-only
 * summary of the placed order, and otherwise it renders nothing. OnInitializedAsync sets the
 * shared header, then either starts a fresh checkout or completes the order by ID, and finally
 * clears the busy flag. The two tip callbacks keep the counter and selector values exclusive and
 * push the chosen tip into the bag.
 */
#pragma warning disable 1591

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Microsoft.JSInterop;
    using global::Microsoft.AspNetCore.Components.Forms;
    using global::QuavoBex.Sales.Core.ViewModels;
    using global::QuavoBex.Sales.Web.OnlineOrderingSharedUI;
    using global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
    using global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
    using global::Blazored.Modal;
    /// <summary>
    /// Two routes reach this page. The second binds the trailing URL segment to OrderID, which
    /// switches both initialisation and rendering to the placed-order path.
    /// </summary>
    [Route("/orderReview")]
    [Route("/orderReview/{OrderID}")]
    public class OrderReviewPage : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Picks exactly one branch per render, tested in order: busy, then a loaded bag, then no
        /// bag with an OrderID. If none match, for example no bag and no OrderID, the page body is
        /// empty. Each builder call carries a fixed sequence number that Blazor uses to match
        /// frames between renders, so every call site keeps its own distinct constant.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // IsBusy is set before the first await in OnInitializedAsync, so the render Blazor
            // performs while initialisation is pending lands here.
            if (_checkoutPageViewModel.IsBusy)
            {
                __builder.OpenComponent<global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components.WebLoader>(0);
                // In this branch the value passed is always true.
                __builder.AddAttribute(1, "IsLoading", _checkoutPageViewModel.IsBusy);
                __builder.CloseComponent();
            }
            else if (_checkoutPageViewModel.Bag != null && _checkoutPageViewModel.Bag.BagOrderItems != null)
            {
                // Editable review. It is entered whenever a bag with a non-null item list exists,
                // whether or not an OrderID is present.
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "page-inner-wrapper pt-3rem");
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "w-layout-blockcontainer container w-container");
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "review-order-form w-form");
                __builder.OpenElement(8, "form");
                __builder.AddAttribute(9, "id", "email-form");
                __builder.AddAttribute(10, "name", "email-form");
                __builder.AddAttribute(11, "data-name", "Email Form");
                __builder.AddAttribute(12, "method", "get");
                // These form attributes and the w-node ids below are fixed literals repeated in
                // the placed-order branch, so both states produce the same outer element
                // structure.
                __builder.AddAttribute(13, "data-wf-page-id", "64c9224db4578e1238f03364");
                __builder.AddAttribute(14, "data-wf-element-id", "f3425d5d-1592-8594-e793-06045b4be56a");
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b90-38f03364");
                __builder.AddAttribute(17, "class", "w-layout-layout review-order-stack wf-layout-layout");
                __builder.OpenElement(18, "div");
                __builder.AddAttribute(19, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b91-38f03364");
                __builder.AddAttribute(20, "class", "w-layout-cell ros-cell");
                __builder.OpenElement(21, "div");
                __builder.AddAttribute(22, "class", "review-order-details no-border");
                __builder.AddMarkupContent(23, "<h1 class=\"h3-inner mb-2rem\">Your Order</h1>");
                // One item template per bag line. Every iteration reuses sequence 24 with no key,
                // so on re-render Blazor matches item components by position in the list.
                foreach (var item in _checkoutPageViewModel.Bag.BagOrderItems)
                {
                    __builder.OpenComponent<global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates.OrderReviewItemsDataTemplate>(24);
                    __builder.AddAttribute(25, "OrderReviewItem", item);
                    __builder.CloseComponent();
                }
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "maod-item");
                __builder.AddMarkupContent(28, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Sub Total</span></div>\r\n                                    ");
                __builder.OpenElement(29, "div");
                __builder.AddAttribute(30, "class", "maod-price color-maroon");
                __builder.AddContent(31, _checkoutPageViewModel.Bag.CurrencySymbol);
                // Amounts are shown as the currency symbol followed by the value formatted with
                // "0.00" in the current culture. For example, a symbol "£" and a Subtotal of 12.5
                // render "£12.50".
                __builder.AddContent(32, _checkoutPageViewModel.Bag.Subtotal.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                // The promotion row's visibility and amount come from the view model rather than
                // the bag.
                if (_checkoutPageViewModel.StorePromotionDiscountVisible)
                {
                    __builder.OpenElement(33, "div");
                    __builder.AddAttribute(34, "class", "maod-item");
                    __builder.AddMarkupContent(35, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Store Promotion</span></div>\r\n                                        ");
                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "maod-price color-maroon");
                    // A literal minus is written before the symbol, so a discount of 2.5 renders
                    // as "-£2.50".
                    __builder.AddContent(38, "-");
                    __builder.AddContent(39, _checkoutPageViewModel.Bag.CurrencySymbol);
                    __builder.AddContent(40, _checkoutPageViewModel.StorePromotionDiscount.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // The voucher row is hidden only when the value is exactly zero, so any non-zero
                // value, including a negative one, shows a row.
                if (_checkoutPageViewModel.Bag.VoucherUsedValue != decimal.Zero)
                {
                    __builder.OpenElement(41, "div");
                    __builder.AddAttribute(42, "class", "maod-item");
                    __builder.AddMarkupContent(43, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Voucher Discount</span></div>\r\n                                        ");
                    __builder.OpenElement(44, "div");
                    __builder.AddAttribute(45, "class", "maod-price color-maroon");
                    __builder.AddContent(46, "-");
                    __builder.AddContent(47, _checkoutPageViewModel.Bag.CurrencySymbol);
                    __builder.AddContent(48, _checkoutPageViewModel.Bag.VoucherUsedValue.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.OpenElement(49, "div");
                __builder.AddAttribute(50, "class", "maod-item");
                // The service fee row is unconditional and appears even when the charge is 0.00.
                __builder.AddMarkupContent(51, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Service Fee</span></div>\r\n                                    ");
                __builder.OpenElement(52, "div");
                __builder.AddAttribute(53, "class", "maod-price color-maroon");
                __builder.AddContent(54, _checkoutPageViewModel.Bag.CurrencySymbol);
                __builder.AddContent(55, _checkoutPageViewModel.Bag.ServiceCharge.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                // This row is keyed on the bag's own SalesChannelType, while the address section
                // further down tests the view model's SalesChannelType.
                if (_checkoutPageViewModel.Bag.SalesChannelType == QuavoBex.Sales.Core.Models.SalesChannelType.HOME_DELIVERY)
                {
                    __builder.OpenElement(56, "div");
                    __builder.AddAttribute(57, "class", "maod-item");
                    __builder.AddMarkupContent(58, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Delivery Charge</span></div>\r\n                                        ");
                    __builder.OpenElement(59, "div");
                    __builder.AddAttribute(60, "class", "maod-price color-maroon");
                    __builder.AddContent(61, _checkoutPageViewModel.Bag.CurrencySymbol);
                    __builder.AddContent(62, _checkoutPageViewModel.Bag.DeliveryCharge.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // The tip block wraps both tip controls in one "rod-item" container and appears
                // only when the view model enables tips.
                if (_checkoutPageViewModel.IsTipEnabled)
                {
                    __builder.OpenElement(63, "div");
                    __builder.AddAttribute(64, "class", "rod-item align-end");
                    // The counter control is added only when increments are enabled, but the tip
                    // selector below is always present inside the tip block.
                    if (_checkoutPageViewModel.IsIncrementEnabled)
                    {
                        __builder.OpenElement(65, "div");
                        __builder.AddAttribute(66, "class", "maod-item");
                        __builder.AddMarkupContent(67, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Tip</span></div>\r\n                                                ");
                        __builder.OpenElement(68, "div");
                        __builder.AddAttribute(69, "class", "maod-price");
                        __builder.OpenElement(70, "div");
                        __builder.AddAttribute(71, "class", "counter-module negative-margin mt-0 w-embed");
                        __builder.OpenComponent<global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components.Counter>(72);
                        // CounterValue is a double passed into the counter. The counter reports
                        // changes as an int, which goes to counterValueChanged.
                        __builder.AddAttribute(73, "counterValue", CounterValue);
                        __builder.AddAttribute(74, "InitValue", 0.0);
                        __builder.AddAttribute(75, "OnValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, counterValueChanged));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    // The selector receives the fixed tipValues list and the current TipValue, so
                    // the choice survives re-renders. Its double callback goes to tipValueChanged.
                    __builder.OpenComponent<global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components.TipSelector>(76);
                    __builder.AddAttribute(77, "TipValue", TipValue);
                    __builder.AddAttribute(78, "ValuesList", tipValues);
                    __builder.AddAttribute(79, "OnValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<double>(this, tipValueChanged));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
                __builder.OpenElement(80, "div");
                __builder.AddAttribute(81, "class", "maod-item");
                // The total shows Bag.Total exactly as stored. The page never sums the rows above,
                // so any change to a charge must be reflected in the bag's Total for the display
                // to agree.
                __builder.AddMarkupContent(82, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400 color-maroon\">Total Price</span></div>\r\n                                    ");
                __builder.OpenElement(83, "div");
                __builder.AddAttribute(84, "class", "maod-price color-maroon fw-700");
                __builder.AddContent(85, _checkoutPageViewModel.Bag.CurrencySymbol);
                __builder.AddContent(86, _checkoutPageViewModel.Bag.Total.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(87, "\r\n                        ");
                __builder.OpenElement(88, "div");
                __builder.AddAttribute(89, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b92-38f03364");
                __builder.AddAttribute(90, "class", "w-layout-cell ros-cell");
                __builder.OpenElement(91, "div");
                __builder.AddAttribute(92, "class", "review-order-section");
                __builder.OpenElement(93, "h1");
                __builder.AddAttribute(94, "class", "h3-inner mb-2rem");
                // timeSectionTitle is filled at the end of OnInitializedAsync as "Delivery Time"
                // or "Collection Time".
                __builder.AddContent(95, timeSectionTitle);
                __builder.CloseElement();
                __builder.AddMarkupContent(96, "\r\n                                ");
                __builder.AddMarkupContent(97, "<p class=\"form-label\">What time would you like to collect your order?</p>\r\n\r\n                                ");
                __builder.OpenElement(98, "select");
                __builder.AddAttribute(99, "required");
                __builder.AddAttribute(100, "class", "form-input w-input form-select-dropdown w-dropdown");
                __builder.AddAttribute(101, "style", "padding: 5px;font-size: 14px;");
                // This is a two-way binding. The value attribute comes from
                // SelectedCollectionDeleiveryTime, the onchange binder writes the chosen string
                // back, and SetUpdatesAttributeName tells the renderer that this event updates
                // "value", so it does not overwrite what the user picked.
                __builder.AddAttribute(102, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(_checkoutPageViewModel.SelectedCollectionDeleiveryTime));
                __builder.AddAttribute(103, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _checkoutPageViewModel.SelectedCollectionDeleiveryTime = __value, _checkoutPageViewModel.SelectedCollectionDeleiveryTime));
                __builder.SetUpdatesAttributeName("value");
                // The placeholder option has an empty value and is both selected and disabled. It
                // shows "Select time" until a real choice is made and cannot be picked again
                // afterwards.
                __builder.OpenElement(104, "option");
                __builder.AddAttribute(105, "value");
                __builder.AddAttribute(106, "selected");
                __builder.AddAttribute(107, "disabled");
                __builder.AddContent(108, "Select time");
                __builder.CloseElement();
                // Each option submits the entry's Time and displays its TimeStr. An empty
                // CollectionTimes list leaves only the placeholder.
                foreach (var x in _checkoutPageViewModel.CollectionTimes)
                {
                    __builder.OpenElement(109, "option");
                    __builder.AddAttribute(110, "value", x.Time);
                    __builder.AddContent(111, x.TimeStr);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                // The warning span appears only when the state message has non-whitespace text, so
                // null, empty and blank messages all hide it.
                if (!string.IsNullOrWhiteSpace(_checkoutPageViewModel.SelectCollectionDeleiveryTimeStateMsg))
                {
                    __builder.OpenElement(112, "div");
                    __builder.OpenElement(113, "span");
                    __builder.AddAttribute(114, "class", "text-small-warning");
                    __builder.AddContent(115, _checkoutPageViewModel.SelectCollectionDeleiveryTimeStateMsg);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                // The address picker is keyed on the view model's SalesChannelType, not on the
                // bag's.
                if (_checkoutPageViewModel.SalesChannelType == QuavoBex.Sales.Core.Models.SalesChannelType.HOME_DELIVERY)
                {
                    __builder.OpenElement(116, "div");
                    __builder.AddAttribute(117, "class", "review-order-section");
                    __builder.AddMarkupContent(118, "<h1 class=\"h3-inner mb-2rem\">Delivery Address</h1>\r\n\r\n                                        ");
                    __builder.OpenElement(119, "select");
                    __builder.AddAttribute(120, "required");
                    __builder.AddAttribute(121, "class", "form-input w-input form-select-dropdown w-dropdown");
                    __builder.AddAttribute(122, "style", "padding: 5px;font-size: 14px;");
                    __builder.AddAttribute(123, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(_checkoutPageViewModel.SelectedDeliveryAddressID));
                    // This binding is the same pattern as the time picker, writing the selected
                    // option value into SelectedDeliveryAddressID.
                    __builder.AddAttribute(124, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _checkoutPageViewModel.SelectedDeliveryAddressID = __value, _checkoutPageViewModel.SelectedDeliveryAddressID));
                    __builder.SetUpdatesAttributeName("value");
                    // Unlike the time placeholder, this one is disabled but not marked selected.
                    __builder.OpenElement(125, "option");
                    __builder.AddAttribute(126, "value");
                    __builder.AddAttribute(127, "disabled");
                    __builder.AddContent(128, "Select Address");
                    __builder.CloseElement();
                    // Each option submits AddressID and displays LocationName.
                    foreach (var x in _checkoutPageViewModel.CustomerAddresses)
                    {
                        __builder.OpenElement(129, "option");
                        __builder.AddAttribute(130, "value", x.AddressID);
                        __builder.AddContent(131, x.LocationName);
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.OpenElement(132, "div");
                __builder.AddAttribute(133, "class", "review-order-section");
                __builder.OpenElement(134, "a");
                // A click runs CmdShowVouchers with a null parameter. The data-src and
                // data-fancybox attributes are emitted unchanged alongside the handler.
                __builder.AddAttribute(135, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => _checkoutPageViewModel.CmdShowVouchers.Execute(null)));
                __builder.AddAttribute(136, "data-src", "#modal-promotions");
                __builder.AddAttribute(137, "data-fancybox", "");
                __builder.AddAttribute(138, "class", "btn-primary-inverted normal");
                __builder.AddMarkupContent(139, "Your Promotions 🎉");
                __builder.CloseElement();
                // This paragraph uses the same visibility flag as the Store Promotion price row,
                // so the two always appear together.
                if (_checkoutPageViewModel.StorePromotionDiscountVisible)
                {
                    __builder.OpenElement(140, "p");
                    __builder.AddAttribute(141, "class", "paragraph fw-700 color-firebrick mt-2rem");
                    __builder.AddContent(142, "Promotion Applied - ");
                    __builder.AddContent(143, _checkoutPageViewModel.StorePromotionDiscountText);
                    __builder.CloseElement();
                }
                __builder.AddMarkupContent(144, "<div class=\"separator\"></div>\r\n                                ");
                __builder.AddMarkupContent(145, "<label for=\"field-2\" class=\"form-label\">Add notes for the Kitchen</label>\r\n                                ");
                __builder.OpenElement(146, "textarea");
                __builder.AddAttribute(147, "placeholder", "Add Notes");
                // The browser caps input at 95 characters. Because the binding uses onchange,
                // Bag.Notes is only updated when the field commits its value, typically on blur,
                // not on every keystroke.
                __builder.AddAttribute(148, "maxlength", "95");
                __builder.AddAttribute(149, "id", "field-2");
                __builder.AddAttribute(150, "name", "field-2");
                __builder.AddAttribute(151, "data-name", "Field 2");
                __builder.AddAttribute(152, "class", "form-textarea w-input");
                __builder.AddAttribute(153, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(_checkoutPageViewModel.Bag.Notes));
                __builder.AddAttribute(154, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _checkoutPageViewModel.Bag.Notes = __value, _checkoutPageViewModel.Bag.Notes));
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(155, "\r\n                            ");
                __builder.OpenElement(156, "input");
                __builder.AddAttribute(157, "type", "button");
                __builder.AddAttribute(158, "value", "Checkout");
                // type="button" keeps the click from submitting the enclosing GET form. Checkout
                // is driven entirely by PlaceOrderCommand with a null parameter.
                __builder.AddAttribute(159, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => _checkoutPageViewModel.PlaceOrderCommand.Execute(null)));
                __builder.AddAttribute(160, "class", "btn-primary form-big w-inline-block");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else if(_checkoutPageViewModel.Bag == null && !string.IsNullOrWhiteSpace(OrderID))
            {
                // Placed-order view, reached only when no bag is loaded and OrderID is non-blank.
                // The null-conditional chain with "== true" treats a null OrderPlacedBag, a null
                // item list and an empty list alike, and in each case nothing is rendered.
                if(_checkoutPageViewModel.OrderPlacedBag?.BagOrderItems?.Any() == true)
                {
                    __builder.OpenElement(161, "div");
                    __builder.AddAttribute(162, "class", "page-inner-wrapper pt-3rem");
                    __builder.OpenElement(163, "div");
                    __builder.AddAttribute(164, "class", "w-layout-blockcontainer container w-container");
                    __builder.OpenElement(165, "div");
                    __builder.AddAttribute(166, "class", "review-order-form w-form");
                    __builder.OpenElement(167, "form");
                    __builder.AddAttribute(168, "id", "email-form");
                    __builder.AddAttribute(169, "name", "email-form");
                    __builder.AddAttribute(170, "data-name", "Email Form");
                    __builder.AddAttribute(171, "method", "get");
                    __builder.AddAttribute(172, "data-wf-page-id", "64c9224db4578e1238f03364");
                    __builder.AddAttribute(173, "data-wf-element-id", "f3425d5d-1592-8594-e793-06045b4be56a");
                    __builder.OpenElement(174, "div");
                    __builder.AddAttribute(175, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b90-38f03364");
                    __builder.AddAttribute(176, "class", "w-layout-layout review-order-stack wf-layout-layout");
                    __builder.OpenElement(177, "div");
                    __builder.AddAttribute(178, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b91-38f03364");
                    __builder.AddAttribute(179, "class", "w-layout-cell ros-cell");
                    __builder.OpenElement(180, "div");
                    __builder.AddAttribute(181, "class", "review-order-details no-border");
                    __builder.OpenElement(182, "h1");
                    __builder.AddAttribute(183, "class", "h3-inner mb-2rem");
                    // The heading text is the view model's NotesText, not a fixed title.
                    __builder.AddContent(184, _checkoutPageViewModel.NotesText);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(185, "\r\n                                ");
                    __builder.OpenElement(186, "h3");
                    __builder.AddAttribute(187, "class", "h3-inner mb-2rem");
                    __builder.AddContent(188, "Order Number : ");
                    // The order number is shown as text after a fixed "Order Number : " label.
                    __builder.AddContent(189, _checkoutPageViewModel.OrderNumber);
                    __builder.CloseElement();
                    foreach (var item in _checkoutPageViewModel.OrderPlacedBag.BagOrderItems)
                    {
                        __builder.OpenComponent<global::QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates.OrderReviewItemsDataTemplate>(190);
                        __builder.AddAttribute(191, "OrderReviewItem", item);
                        __builder.CloseComponent();
                    }
                    __builder.OpenElement(192, "div");
                    __builder.AddAttribute(193, "class", "maod-item");
                    __builder.AddMarkupContent(194, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Sub Total</span></div>\r\n                                    ");
                    __builder.OpenElement(195, "div");
                    __builder.AddAttribute(196, "class", "maod-price color-maroon");
                    __builder.AddContent(197, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                    __builder.AddContent(198, _checkoutPageViewModel.OrderPlacedBag.Subtotal.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    // Store promotion visibility and amount again come from the view model, while
                    // the currency symbol comes from OrderPlacedBag.
                    if (_checkoutPageViewModel.StorePromotionDiscountVisible)
                    {
                        __builder.OpenElement(199, "div");
                        __builder.AddAttribute(200, "class", "maod-item");
                        __builder.AddMarkupContent(201, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Store Promotion</span></div>\r\n                                        ");
                        __builder.OpenElement(202, "div");
                        __builder.AddAttribute(203, "class", "maod-price color-maroon");
                        __builder.AddContent(204, "-");
                        __builder.AddContent(205, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                        __builder.AddContent(206, _checkoutPageViewModel.StorePromotionDiscount.ToString("0.00"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    if (_checkoutPageViewModel.OrderPlacedBag.VoucherUsedValue != decimal.Zero)
                    {
                        __builder.OpenElement(207, "div");
                        __builder.AddAttribute(208, "class", "maod-item");
                        __builder.AddMarkupContent(209, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Voucher Discount</span></div>\r\n                                        ");
                        __builder.OpenElement(210, "div");
                        __builder.AddAttribute(211, "class", "maod-price color-maroon");
                        __builder.AddContent(212, "-");
                        __builder.AddContent(213, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                        __builder.AddContent(214, _checkoutPageViewModel.OrderPlacedBag.VoucherUsedValue.ToString("0.00"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(215, "div");
                    __builder.AddAttribute(216, "class", "maod-item");
                    __builder.AddMarkupContent(217, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Service Fee</span></div>\r\n                                    ");
                    __builder.OpenElement(218, "div");
                    __builder.AddAttribute(219, "class", "maod-price color-maroon");
                    __builder.AddContent(220, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                    __builder.AddContent(221, _checkoutPageViewModel.OrderPlacedBag.ServiceCharge.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    if (_checkoutPageViewModel.OrderPlacedBag.SalesChannelType == QuavoBex.Sales.Core.Models.SalesChannelType.HOME_DELIVERY)
                    {
                        __builder.OpenElement(222, "div");
                        __builder.AddAttribute(223, "class", "maod-item");
                        __builder.AddMarkupContent(224, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Delivery Charge</span></div>\r\n                                        ");
                        __builder.OpenElement(225, "div");
                        __builder.AddAttribute(226, "class", "maod-price color-maroon");
                        __builder.AddContent(227, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                        __builder.AddContent(228, _checkoutPageViewModel.OrderPlacedBag.DeliveryCharge.ToString("0.00"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    // Here the tip shows as a plain row only when it is strictly greater than
                    // zero. The editable tip controls are not rendered for a placed order.
                    if (_checkoutPageViewModel.OrderPlacedBag.Tip > decimal.Zero)
                    {
                        __builder.OpenElement(229, "div");
                        __builder.AddAttribute(230, "class", "maod-item");
                        __builder.AddMarkupContent(231, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Tip</span></div>\r\n                                        ");
                        __builder.OpenElement(232, "div");
                        __builder.AddAttribute(233, "class", "maod-price color-maroon fw-700");
                        __builder.AddContent(234, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                        __builder.AddContent(235, _checkoutPageViewModel.OrderPlacedBag.Tip.ToString("0.00"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(236, "div");
                    __builder.AddAttribute(237, "class", "maod-item");
                    // The total shows OrderPlacedBag.Total as stored, with the same "0.00"
                    // formatting.
                    __builder.AddMarkupContent(238, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400 color-maroon\">Total Price</span></div>\r\n                                    ");
                    __builder.OpenElement(239, "div");
                    __builder.AddAttribute(240, "class", "maod-price color-maroon fw-700");
                    __builder.AddContent(241, _checkoutPageViewModel.OrderPlacedBag.CurrencySymbol);
                    __builder.AddContent(242, _checkoutPageViewModel.OrderPlacedBag.Total.ToString("0.00"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(243, "\r\n                        ");
                    __builder.OpenElement(244, "div");
                    __builder.AddAttribute(245, "id", "w-node-_7b0e297e-7922-9dfd-45fd-a803329b8b92-38f03364");
                    __builder.AddAttribute(246, "class", "w-layout-cell ros-cell");
                    __builder.OpenElement(247, "div");
                    __builder.AddAttribute(248, "class", "review-order-section");
                    __builder.OpenElement(249, "h1");
                    __builder.AddAttribute(250, "class", "h3-inner mb-2rem");
                    __builder.AddContent(251, timeSectionTitle);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(252, "\r\n                                ");
                    __builder.AddMarkupContent(253, "<p class=\"form-label\">What time would you like to collect your order?</p>\r\n\r\n                                ");
                    // This select keeps the same binding as the editable picker, but its only
                    // option is the disabled, selected placed time. It displays
                    // CollectionDeliveryTime and offers no other choice.
                    __builder.OpenElement(254, "select");
                    __builder.AddAttribute(255, "required");
                    __builder.AddAttribute(256, "class", "form-input w-input form-select-dropdown w-dropdown");
                    __builder.AddAttribute(257, "style", "padding: 5px;font-size: 14px;");
                    __builder.AddAttribute(258, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(_checkoutPageViewModel.SelectedCollectionDeleiveryTime));
                    __builder.AddAttribute(259, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _checkoutPageViewModel.SelectedCollectionDeleiveryTime = __value, _checkoutPageViewModel.SelectedCollectionDeleiveryTime));
                    __builder.SetUpdatesAttributeName("value");
                    __builder.OpenElement(260, "option");
                    __builder.AddAttribute(261, "value");
                    __builder.AddAttribute(262, "selected");
                    __builder.AddAttribute(263, "disabled");
                    __builder.AddContent(264, _checkoutPageViewModel.OrderPlacedBag.CollectionDeliveryTime);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    if (_checkoutPageViewModel.OrderPlacedBag.SalesChannelType == QuavoBex.Sales.Core.Models.SalesChannelType.HOME_DELIVERY)
                    {
                        __builder.OpenElement(265, "div");
                        __builder.AddAttribute(266, "class", "review-order-section");
                        __builder.AddMarkupContent(267, "<h1 class=\"h3-inner mb-2rem\">Delivery Address</h1>\r\n\r\n                                    ");
                        // The address is a readonly text input holding
                        // OrderPlacedBag.DeliveryAddress, with a plain value and no binding.
                        __builder.OpenElement(268, "input");
                        __builder.AddAttribute(269, "class", "form-input w-input form-select-dropdown w-dropdown");
                        __builder.AddAttribute(270, "style", "padding: 5px;font-size: 14px;");
                        __builder.AddAttribute(271, "value", _checkoutPageViewModel.OrderPlacedBag.DeliveryAddress);
                        __builder.AddAttribute(272, "readonly", "readonly");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(273, "div");
                    __builder.AddAttribute(274, "class", "review-order-section");
                    __builder.AddMarkupContent(275, "<label for=\"field-2\" class=\"form-label\">Add notes for the Kitchen</label>\r\n                                ");
                    __builder.OpenElement(276, "textarea");
                    // The notes textarea is disabled, so although a binder is attached, the user
                    // cannot edit OrderPlacedBag.Notes here. The 5000 limit only affects the
                    // browser field.
                    __builder.AddAttribute(277, "disabled");
                    __builder.AddAttribute(278, "placeholder", "Add Notes");
                    __builder.AddAttribute(279, "maxlength", "5000");
                    __builder.AddAttribute(280, "id", "field-2");
                    __builder.AddAttribute(281, "name", "field-2");
                    __builder.AddAttribute(282, "data-name", "Field 2");
                    __builder.AddAttribute(283, "class", "form-textarea w-input");
                    __builder.AddAttribute(284, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(_checkoutPageViewModel.OrderPlacedBag.Notes));
                    __builder.AddAttribute(285, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _checkoutPageViewModel.OrderPlacedBag.Notes = __value, _checkoutPageViewModel.OrderPlacedBag.Notes));
                    __builder.SetUpdatesAttributeName("value");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
        }
        #pragma warning restore 1998


    /// <summary>
    /// Must be cascaded by an ancestor, because OnInitializedAsync writes header fields on it with
    /// no null check.
    /// </summary>
    [CascadingParameter]
    private SharedDataService SharedData { get; set; }

    /// <summary>
    /// The injected view model that holds all page state read during rendering: busy flag, bags,
    /// times, addresses and commands.
    /// </summary>
    [Inject]
    private CheckoutPageViewModel _checkoutPageViewModel { get; set; }

    /// <summary>
    /// Read and written only on the fresh-checkout path, to reset the stored bag's tip.
    /// </summary>
    [Inject]
    private QuavoBex.Sales.Core.ServiceInterfaces.ILocalStorageService _localStorageService { get; set; }

    /// <summary>
    /// The cascaded modal service, used by showPromotionsModal.
    /// </summary>
    [CascadingParameter]
    private Blazored.Modal.Services.IModalService Modal { get; set; }

    /// <summary>
    /// Used by backBtnClicked to return to the menu.
    /// </summary>
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Filled from the second route. Blank or missing means a fresh checkout, and a value means
    /// completing that order.
    /// </summary>
    [Parameter]
    public string OrderID { get; set; }

    /// <summary>
    /// The last value reported by the counter, with 0 meaning no counter tip. tipValueChanged reads
    /// it to decide whether to ignore a zero from the selector.
    /// </summary>
    private double CounterValue { get; set; }   

    /// <summary>
    /// The last value chosen in the selector, passed back as TipValue so its selection stays shown
    /// across renders.
    /// </summary>
    private double TipValue { get; set; }

    /// <summary>
    /// The fixed choices offered by the tip selector, including 0.
    /// </summary>
    private List<double> tipValues = new List<double> { 0, 10, 15, 20, 25 };

    private EventCallback OnAddressSaved { get; set; }        

    /// <summary>
    /// Stays empty until initialisation ends. The loader branch hides the heading until then.
    /// </summary>
    private string timeSectionTitle = "";


    /// <summary>
    /// Handle backbutton click on header
    /// </summary>
    private void backBtnClicked()
    {
        // Uses the NavigateTo(uri, forceLoad, replace) overload. forceLoad false keeps navigation
        // client-side, and replace false adds a history entry.
        NavigationManager.NavigateTo("/menu", false, false);
    }


    /// <summary>
    /// Runs once per component instance. The header fields are set before any await so they apply
    /// immediately, the chosen path loads data, and the section title is derived last from the
    /// resulting SalesChannelType.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Set first so the render that happens at the first await shows the loader instead of a
        // half-loaded bag.
        _checkoutPageViewModel.IsBusy = true;
        SharedData.HasSubHeader = true;
        SharedData.PageTitle = "Review Order";
        SharedData.IsLandingPage = false;
        // The shared header's back button will invoke backBtnClicked on this instance.
        SharedData.SubHeaderBackBtnAction = backBtnClicked;
        SharedData.SubHeaderBackBtnText = "Back To Menu";  
        
        // A new empty address model replaces whatever selection the view model held before this
        // page initialised.
        _checkoutPageViewModel.SelectedDeliveryAddress = new QuavoBex.Sales.Core.UIModels.PersonalDetailsLocationItemUIModel();

        // Fresh-checkout path. It resets tips in both the page and storage before Init runs.
        if (string.IsNullOrWhiteSpace(OrderID))
        {
            // Both tip fields start at zero, so neither control shows an earlier choice.
            TipValue = 0.0;
            CounterValue = 0.0;

            // The stored bag gets Tip set to 0 and is written back before Init, so the stored bag
            // carries no tip from an earlier visit. This path assumes a bag is stored, since
            // bag.Tip is assigned without a null check.
            var bag = await _localStorageService.GetData<QuavoBex.Sales.Core.UIModels.BagUIModel>(QuavoBex.Sales.Core.ServiceInterfaces.DataName.Bag);
            bag.Tip = 0;
            await _localStorageService.SetData(QuavoBex.Sales.Core.ServiceInterfaces.DataName.Bag, bag);

            await _checkoutPageViewModel.Init();
        }
        else
        {
            // Completing an order by ID. The page title is then replaced by the view model's
            // NotesTitle, overriding the "Review Order" set above.
            await _checkoutPageViewModel.CompleteOnlineOrder(OrderID); 
            SharedData.PageTitle = _checkoutPageViewModel.NotesTitle;
        }

        // Applies to both paths. Only HOME_DELIVERY gives "Delivery Time", and every other channel
        // value gives "Collection Time".
        timeSectionTitle = _checkoutPageViewModel.SalesChannelType == QuavoBex.Sales.Core.Models.SalesChannelType.HOME_DELIVERY ? "Delivery Time": "Collection Time";

        // Once this method returns, Blazor renders again, and with IsBusy false the render falls
        // through to the bag or placed-order branch.
        _checkoutPageViewModel.IsBusy = false;
    }



    private async Task showPromotionsModal()
    {
        // Opens PromotionsModal through the cascaded modal service with an empty title.
        Modal.Show<OnlineOrderingSharedUI.Modals.PromotionsModal>("");
    }

    /// <summary>
    /// Counter changes take over from the selector. TipValue is zeroed and a render is requested
    /// first, then the bag receives AddTip(true, value) and CounterValue is stored, followed by a
    /// second render. For example, with the selector at 15 and the counter moved to 2, TipValue
    /// becomes 0, AddTip(true, 2) runs and CounterValue becomes 2.
    /// </summary>
    private void counterValueChanged(int value)
    {
        TipValue = 0.0;
        StateHasChanged();
        _checkoutPageViewModel.Bag.AddTip(true, value);
        CounterValue = value;
        StateHasChanged();
    }

    /// <summary>
    /// Selector changes take over from the counter. A zero arriving while CounterValue is positive
    /// is ignored, so a zero from the selector does not undo a counter tip. For example,
    /// CounterValue 3 with value 0 returns with the bag unchanged. Any other value sets
    /// CounterValue to 0 and calls AddTip(false, value).
    /// </summary>
    private void tipValueChanged( double value)
    {

        if(value == 0 && CounterValue > 0)
        {
            return;
        }

        CounterValue = 0;
        // The double from the selector is converted to decimal for the bag. The listed choices
        // such as 10 and 25 convert exactly, so picking 15 calls AddTip(false, 15).
        _checkoutPageViewModel.Bag.AddTip(false, (decimal)value);
        TipValue = value;
        StateHasChanged();
    }

    }
}
#pragma warning restore 1591
