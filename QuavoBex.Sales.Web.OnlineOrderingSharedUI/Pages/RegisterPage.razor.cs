/*
 * Renders and runs a customer sign-up page whose form state, busy flag and verification logic all
 * live in an injected RegistrationViewModel. On initialization the page fills the shared header
 * settings, then calls the view model's Init with a PageRedirect chosen by whether the current
 * address mentions CheckoutPageViewModel. The form is drawn only once RegisterCustomer,
 * CustomerPhoneNumber and CountryDialingCodes are all non-null; a loader tied to IsBusy is drawn
 * before that check on every render. Email and mobile inputs push each keystroke into the view
 * model and run its change commands, while the other fields write back on change. A valid submit
 * copies the marketing choice into SendSms and then posts through ExecutePostCustomer.
 */
namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Web;
    using Blazored.Modal;
    using Blazored.Modal.Services;
    using QuavoBex.Sales.Core.Classes;
    using QuavoBex.Sales.Core.ViewModels;
    using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
    using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

    /// <summary>
    /// The second route captures the segment after /register into the RedirectViewModel parameter;
    /// the first route leaves that parameter null.
    /// </summary>
    [Route("/register")]
    [Route("/register/{RedirectViewModel}")]
    public class RegisterPage : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Each sequence number marks one fixed position in the render code, and Blazor's diffing
        /// matches frames between renders by these numbers. When changing the markup, give a new
        /// position its own number rather than reusing one from a different call site, or the diff
        /// may pair unrelated frames.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The loader sits outside the null check below, so it still shows while Init is
            // awaited and the form is hidden; IsLoading is re-read from IsBusy on each render.
            __builder.OpenComponent<QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components.WebLoader>(0);
            __builder.AddAttribute(1, "IsLoading", _RegistrationViewModel.IsBusy);
            __builder.CloseComponent();
            // Blazor can render the page before the awaited Init in OnInitializedAsync finishes.
            // If any of these three objects is still null at that point, only the loader appears,
            // which keeps the bindings below from dereferencing null.
            if (_RegistrationViewModel.RegisterCustomer != null && _RegistrationViewModel.CustomerPhoneNumber != null && _RegistrationViewModel.CountryDialingCodes != null)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "page-inner-wrapper");
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "w-layout-blockcontainer container medium w-container");
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "my-account-content-wrapper mt-3rem");
                __builder.AddMarkupContent(8, "<h3 class=\"h4-black mb-3rem\">Your Details</h3>\r\n                ");
                // The EditForm wraps RegisterCustomer in an EditContext and cascades it to the
                // validator and ValidationMessage components inside.
                __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(9);
                __builder.AddAttribute(10, "Model", _RegistrationViewModel.RegisterCustomer);
                // OnValidSubmit fires only after every validator on the EditContext passes.
                // Because the callback is created with this page as receiver, the page re-renders
                // once Submit completes.
                __builder.AddAttribute(11, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, async () => { await Submit(); }));
                // The child content receives its own builder, so its sequence numbers start again
                // and may overlap the outer ones without clashing.
                __builder.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
                    // The validator checks the data annotations on RegisterCustomer's properties,
                    // fills the ValidationMessage components below and stops OnValidSubmit while
                    // any rule fails.
                    __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(6);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(7, "\r\n                    ");
                    __builder2.OpenElement(8, "div");
                    __builder2.AddAttribute(9, "class", "my-details-form w-form");
                    __builder2.OpenElement(10, "div");
                    __builder2.AddAttribute(11, "id", "w-node-eaf10dc0-2fe4-007e-e4e5-5bfdd8ceab20-e2ed4ea6");
                    __builder2.AddAttribute(12, "class", "w-layout-layout two-stack wf-layout-layout");
                    __builder2.OpenElement(13, "div");
                    __builder2.AddAttribute(14, "id", "w-node-eaf10dc0-2fe4-007e-e4e5-5bfdd8ceab21-e2ed4ea6");
                    __builder2.AddAttribute(15, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(16, "<label for=\"first-name\" class=\"form-label\">First Name</label>\r\n                                ");
                    __builder2.OpenElement(17, "input");
                    __builder2.AddAttribute(18, "autocomplete", "off");
                    __builder2.AddAttribute(19, "type", "text");
                    __builder2.AddAttribute(20, "class", "form-input w-input");
                    __builder2.AddAttribute(21, "maxlength", "256");
                    __builder2.AddAttribute(22, "name", "first-name");
                    __builder2.AddAttribute(23, "data-name", "first-name");
                    __builder2.AddAttribute(24, "placeholder", "Enter your First Name");
                    __builder2.AddAttribute(25, "id", "first-name");
                    // FormatValue turns the current FirstName into the attribute text. The binder
                    // on the next line writes the browser's value back only when the input fires
                    // change, which happens on commit or blur, not on each key.
                    __builder2.AddAttribute(26, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.FirstName));
                    __builder2.AddAttribute(27, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.FirstName = __value, _RegistrationViewModel.RegisterCustomer.FirstName));
                    // Tells the renderer that the handler just added updates the value attribute,
                    // so diffing accounts for the browser having changed it already.
                    __builder2.SetUpdatesAttributeName("value");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(28, "\r\n                                ");
                    // Shows the validator's messages for FirstName; the helper infers the property
                    // type from the lambda so the matching ValidationMessage type is used.
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_0(__builder2, 29, 30, () => _RegistrationViewModel.RegisterCustomer.FirstName);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(31, "\r\n                            ");
                    __builder2.OpenElement(32, "div");
                    __builder2.AddAttribute(33, "id", "w-node-eaf10dc0-2fe4-007e-e4e5-5bfdd8ceab22-e2ed4ea6");
                    __builder2.AddAttribute(34, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(35, "<label for=\"last-name\" class=\"form-label\">Last Name</label>\r\n                                ");
                    __builder2.OpenElement(36, "input");
                    __builder2.AddAttribute(37, "autocomplete", "off");
                    __builder2.AddAttribute(38, "type", "text");
                    __builder2.AddAttribute(39, "class", "form-input w-input");
                    __builder2.AddAttribute(40, "maxlength", "256");
                    __builder2.AddAttribute(41, "name", "last-name");
                    __builder2.AddAttribute(42, "data-name", "last-name");
                    __builder2.AddAttribute(43, "placeholder", "Enter your Last Name");
                    __builder2.AddAttribute(44, "id", "last-name");
                    __builder2.AddAttribute(45, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.LastName));
                    __builder2.AddAttribute(46, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.LastName = __value, _RegistrationViewModel.RegisterCustomer.LastName));
                    __builder2.SetUpdatesAttributeName("value");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(47, "\r\n                                ");
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_1(__builder2, 48, 49, () => _RegistrationViewModel.RegisterCustomer.LastName);
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(50, "\r\n                        ");
                    __builder2.OpenElement(51, "div");
                    __builder2.AddAttribute(52, "id", "w-node-ddbf1d80-feec-68de-0b05-f39b4e55204c-e2ed4ea6");
                    __builder2.AddAttribute(53, "class", "w-layout-layout two-stack wf-layout-layout");
                    __builder2.OpenElement(54, "div");
                    __builder2.AddAttribute(55, "id", "w-node-ddbf1d80-feec-68de-0b05-f39b4e55204d-e2ed4ea6");
                    __builder2.AddAttribute(56, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(57, "<label for=\"email\" class=\"form-label\">Email Address</label>\r\n                                ");
                    __builder2.OpenElement(58, "input");
                    __builder2.AddAttribute(59, "autocomplete", "off");
                    __builder2.AddAttribute(60, "type", "text");
                    __builder2.AddAttribute(61, "class", "form-input w-input");
                    __builder2.AddAttribute(62, "maxlength", "256");
                    __builder2.AddAttribute(63, "name", "email");
                    __builder2.AddAttribute(64, "data-name", "email");
                    __builder2.AddAttribute(65, "placeholder", "Enter your Email");
                    __builder2.AddAttribute(66, "id", "email");
                    // The email field is bound one way: the value comes from the model, and writes
                    // happen in OnEmailChanged on every input event, so the view model's change
                    // command runs per keystroke instead of on blur.
                    __builder2.AddAttribute(67, "value", _RegistrationViewModel.RegisterCustomer.EmailAddress);
                    __builder2.AddAttribute(68, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnEmailChanged));
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(69, "\r\n                                ");
                    // There are three outcomes: verification required and not done shows the
                    // clickable prompt, required and done shows the success note, and not required
                    // shows nothing. IsDataVerified is the same flag the mobile section reads.
                    if (_RegistrationViewModel.IsVerifyEmailRequired && !_RegistrationViewModel.IsDataVerified)
                    {
                        __builder2.AddContent(70, "                                    ");
                        __builder2.OpenElement(71, "div");
                        __builder2.AddAttribute(72, "class", "text-small-warning text-center mt-1rem");
                        __builder2.AddContent(73, "Click ");
                        __builder2.OpenElement(74, "span");
                        __builder2.AddAttribute(75, "style", "border-bottom: 1px solid;cursor: pointer;");
                        // Calls the view model's email verification directly; with the page as
                        // receiver, the prompt or success note is re-evaluated after the call
                        // finishes.
                        __builder2.AddAttribute(76, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await _RegistrationViewModel.VerifyEmailAddress()));
                        __builder2.AddAttribute(77, "class", "tsw-link");
                        __builder2.AddContent(78, "here");
                        __builder2.CloseElement();
                        __builder2.AddContent(79, " to verify");
                        __builder2.CloseElement();
                        __builder2.AddContent(80, "\r\n                                ");
                    }
                    else if (_RegistrationViewModel.IsVerifyEmailRequired && _RegistrationViewModel.IsDataVerified)
                    {
                        __builder2.AddMarkupContent(81, "                                    <div class=\"text-small-success text-center mt-1rem\">Email Verified</div>\r\n                                ");
                    }
                    __builder2.AddMarkupContent(82, "\r\n                                ");
                    // Displays annotation errors for EmailAddress. The state message below is a
                    // separate channel that the view model sets.
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_2(__builder2, 83, 84, () => _RegistrationViewModel.RegisterCustomer.EmailAddress);
                    __builder2.AddMarkupContent(85, "\r\n                                ");
                    // EmailAddressStateMsg appears only when it has visible characters, styled
                    // like a validation message; null, empty and whitespace-only values all hide
                    // it.
                    if (!string.IsNullOrWhiteSpace(_RegistrationViewModel.EmailAddressStateMsg))
                    {
                        __builder2.AddContent(86, "                                    ");
                        __builder2.OpenElement(87, "span");
                        __builder2.AddAttribute(88, "class", "validation-message");
                        __builder2.AddContent(89, _RegistrationViewModel.EmailAddressStateMsg);
                        __builder2.CloseElement();
                        __builder2.AddContent(90, "\r\n                                ");
                    }
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(91, "\r\n                            ");
                    __builder2.OpenElement(92, "div");
                    __builder2.AddAttribute(93, "id", "w-node-ddbf1d80-feec-68de-0b05-f39b4e552051-e2ed4ea6");
                    __builder2.AddAttribute(94, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(95, "<label for=\"phone\" class=\"form-label\">Mobile Number</label>\r\n                                ");
                    __builder2.OpenElement(96, "div");
                    __builder2.AddAttribute(97, "class", "phone-input-container");
                    __builder2.AddAttribute(98, "style", "display: flex; width: 100%; align-items: center;");
                    // The dialing-code select is bound to CustomerPhoneNumber.Code on change, and
                    // the number itself lives in a separate input handled by
                    // OnMobileNumberChanged.
                    __builder2.OpenElement(99, "select");
                    __builder2.AddAttribute(100, "class", "form-input w-input");
                    __builder2.AddAttribute(101, "style", "width: 60px; padding: 5px; font-size: 14px; margin: 0;");
                    __builder2.AddAttribute(102, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.CustomerPhoneNumber.Code));
                    __builder2.AddAttribute(103, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.CustomerPhoneNumber.Code = __value, _RegistrationViewModel.CustomerPhoneNumber.Code));
                    __builder2.SetUpdatesAttributeName("value");
                    // Options follow the order of CountryDialingCodes. Each option's value equals
                    // its text, so Code receives exactly the string shown, e.g. picking an entry
                    // listed as "+61" stores "+61".
                    foreach (string dialCode in _RegistrationViewModel.CountryDialingCodes)
                    {
                        __builder2.AddContent(104, "                                            ");
                        __builder2.OpenElement(105, "option");
                        __builder2.AddAttribute(106, "value", dialCode);
                        __builder2.AddContent(107, dialCode);
                        __builder2.CloseElement();
                        __builder2.AddContent(108, "\r\n                                        ");
                    }
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(109, "\r\n                                    ");
                    __builder2.OpenElement(110, "input");
                    __builder2.AddAttribute(111, "style", "flex-grow: 1; margin-left: 0; padding: 5px;");
                    __builder2.AddAttribute(112, "autocomplete", "off");
                    __builder2.AddAttribute(113, "type", "tel");
                    __builder2.AddAttribute(114, "class", "form-input w-input");
                    __builder2.AddAttribute(115, "maxlength", "256");
                    __builder2.AddAttribute(116, "name", "phone");
                    __builder2.AddAttribute(117, "data-name", "phone");
                    // The placeholder comes from the view model rather than fixed text, so it can
                    // change along with the selected code or other view model state.
                    __builder2.AddAttribute(118, "placeholder", _RegistrationViewModel.MobileNumberPlaceHolder);
                    __builder2.AddAttribute(119, "id", "phone");
                    __builder2.AddAttribute(120, "value", _RegistrationViewModel.CustomerPhoneNumber.Number);
                    // As with email, every keystroke goes through OnMobileNumberChanged so the
                    // mobile change command sees each edit.
                    __builder2.AddAttribute(121, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnMobileNumberChanged));
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(122, "\r\n                                \r\n                                ");
                    // These messages are keyed to RegisterCustomer.Number, the property the
                    // annotation validator checks, while the input above writes
                    // CustomerPhoneNumber.Number.
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_3(__builder2, 123, 124, () => _RegistrationViewModel.RegisterCustomer.Number);
                    __builder2.AddMarkupContent(125, "\r\n                                ");
                    // Uses the same three-way choice as the email block, driven by
                    // IsVerifySmsRequired and the shared IsDataVerified flag.
                    if (_RegistrationViewModel.IsVerifySmsRequired && !_RegistrationViewModel.IsDataVerified)
                    {
                        __builder2.AddContent(126, "                                    ");
                        __builder2.OpenElement(127, "div");
                        __builder2.AddAttribute(128, "class", "text-small-warning text-center mt-1rem");
                        __builder2.AddContent(129, "Click ");
                        __builder2.OpenElement(130, "span");
                        __builder2.AddAttribute(131, "style", "border-bottom: 1px solid;cursor: pointer;");
                        // Goes through the page's VerifyPhoneNumber wrapper rather than calling
                        // the view model directly, unlike the email link.
                        __builder2.AddAttribute(132, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await VerifyPhoneNumber()));
                        __builder2.AddAttribute(133, "class", "tsw-link");
                        __builder2.AddContent(134, "here");
                        __builder2.CloseElement();
                        __builder2.AddContent(135, " to verify");
                        __builder2.CloseElement();
                        __builder2.AddContent(136, "\r\n                                ");
                    }
                    else if (_RegistrationViewModel.IsVerifySmsRequired && _RegistrationViewModel.IsDataVerified)
                    {
                        __builder2.AddMarkupContent(137, "                                    <div class=\"text-small-success text-center mt-1rem\">Mobile Number Verified</div>\r\n                                ");
                    }
                    __builder2.AddMarkupContent(138, "\r\n                                ");
                    // PhoneNumberStateMsg is hidden when null, empty or whitespace, the same rule
                    // as the email state message.
                    if (!string.IsNullOrWhiteSpace(_RegistrationViewModel.PhoneNumberStateMsg))
                    {
                        __builder2.AddContent(139, "                                    ");
                        __builder2.OpenElement(140, "span");
                        __builder2.AddAttribute(141, "class", "validation-message");
                        __builder2.AddContent(142, _RegistrationViewModel.PhoneNumberStateMsg);
                        __builder2.CloseElement();
                        __builder2.AddContent(143, "\r\n                                ");
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(144, "\r\n                        ");
                    __builder2.OpenElement(145, "div");
                    __builder2.AddAttribute(146, "id", "w-node-_7ad8edb3-097f-c8ec-4181-3f14d5025c5a-e2ed4ea6");
                    __builder2.AddAttribute(147, "class", "w-layout-layout two-stack wf-layout-layout");
                    __builder2.OpenElement(148, "div");
                    __builder2.AddAttribute(149, "id", "w-node-_7ad8edb3-097f-c8ec-4181-3f14d5025c5b-e2ed4ea6");
                    __builder2.AddAttribute(150, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(151, "<label for=\"password\" class=\"form-label\">Password</label>\r\n                                ");
                    __builder2.OpenElement(152, "input");
                    __builder2.AddAttribute(153, "type", "password");
                    __builder2.AddAttribute(154, "class", "form-input w-input");
                    __builder2.AddAttribute(155, "maxlength", "256");
                    __builder2.AddAttribute(156, "name", "password");
                    __builder2.AddAttribute(157, "data-name", "password");
                    __builder2.AddAttribute(158, "placeholder", "Enter your password");
                    __builder2.AddAttribute(159, "id", "password");
                    // Password and its confirmation each bind on change, and any rule that the two
                    // must match has to come from annotations on RegisterCustomer.
                    __builder2.AddAttribute(160, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.Password));
                    __builder2.AddAttribute(161, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.Password = __value, _RegistrationViewModel.RegisterCustomer.Password));
                    __builder2.SetUpdatesAttributeName("value");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(162, "\r\n                                ");
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_4(__builder2, 163, 164, () => _RegistrationViewModel.RegisterCustomer.Password);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(165, "\r\n                            ");
                    __builder2.OpenElement(166, "div");
                    __builder2.AddAttribute(167, "id", "w-node-_7ad8edb3-097f-c8ec-4181-3f14d5025c5f-e2ed4ea6");
                    __builder2.AddAttribute(168, "class", "w-layout-cell two-stack-cell");
                    __builder2.AddMarkupContent(169, "<label for=\"password-2\" class=\"form-label\">Confirm password</label>\r\n                                ");
                    __builder2.OpenElement(170, "input");
                    __builder2.AddAttribute(171, "type", "password");
                    __builder2.AddAttribute(172, "class", "form-input w-input");
                    __builder2.AddAttribute(173, "maxlength", "256");
                    __builder2.AddAttribute(174, "name", "password-2");
                    __builder2.AddAttribute(175, "data-name", "Password 2");
                    __builder2.AddAttribute(176, "placeholder", "Enter your password");
                    __builder2.AddAttribute(177, "id", "password-2");
                    __builder2.AddAttribute(178, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.ConfirmPassword));
                    __builder2.AddAttribute(179, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.ConfirmPassword = __value, _RegistrationViewModel.RegisterCustomer.ConfirmPassword));
                    __builder2.SetUpdatesAttributeName("value");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(180, "\r\n                            ");
                    // Confirm-password errors appear here, inside the outer layout row rather than
                    // inside the cell that holds the input.
                    __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage.TypeInference.CreateValidationMessage_5(__builder2, 181, 182, () => _RegistrationViewModel.RegisterCustomer.ConfirmPassword);
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(183, "\r\n                        ");
                    // The promotion code field exists only while HasReferFriend is true. It has no
                    // ValidationMessage, so annotation errors on PromotionCode would not show next
                    // to it.
                    if (_RegistrationViewModel.HasReferFriend)
                    {
                        __builder2.AddContent(184, "                            ");
                        __builder2.OpenElement(185, "div");
                        __builder2.AddAttribute(186, "id", "w-node-eaf10dc0-2fe4-007e-e4e5-5bfdd8ceab20-e2ed4ea6");
                        __builder2.AddAttribute(187, "class", "w-layout-layout two-stack wf-layout-layout");
                        __builder2.OpenElement(188, "div");
                        __builder2.AddAttribute(189, "id", "w-node-eaf10dc0-2fe4-007e-e4e5-5bfdd8ceab21-e2ed4ea6");
                        __builder2.AddAttribute(190, "class", "w-layout-cell two-stack-cell");
                        __builder2.OpenElement(191, "label");
                        __builder2.AddAttribute(192, "for", "PromotionCode");
                        __builder2.AddAttribute(193, "class", "form-label");
                        // ApplyPormotionText serves as both the label and the placeholder of the
                        // code input.
                        __builder2.AddContent(194, _RegistrationViewModel.ApplyPormotionText);
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(195, "\r\n                                    ");
                        __builder2.OpenElement(196, "input");
                        __builder2.AddAttribute(197, "autocomplete", "off");
                        __builder2.AddAttribute(198, "type", "text");
                        __builder2.AddAttribute(199, "class", "form-input w-input");
                        __builder2.AddAttribute(200, "maxlength", "256");
                        __builder2.AddAttribute(201, "name", "PromotionCode");
                        __builder2.AddAttribute(202, "data-name", "PromotionCode");
                        __builder2.AddAttribute(203, "placeholder", _RegistrationViewModel.ApplyPormotionText);
                        __builder2.AddAttribute(204, "id", "PromotionCode");
                        __builder2.AddAttribute(205, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.PromotionCode));
                        __builder2.AddAttribute(206, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.PromotionCode = __value, _RegistrationViewModel.RegisterCustomer.PromotionCode));
                        __builder2.SetUpdatesAttributeName("value");
                        __builder2.CloseElement();
                        __builder2.AddContent(207, "\r\n                                ");
                        __builder2.CloseElement();
                        __builder2.AddContent(208, "\r\n                            ");
                        __builder2.CloseElement();
                        __builder2.AddContent(209, "\r\n                        ");
                    }
                    __builder2.AddMarkupContent(210, "\r\n\r\n                        ");
                    __builder2.OpenElement(211, "label");
                    __builder2.AddAttribute(212, "class", "w-checkbox form-checkbox-container mb-2rem");
                    __builder2.OpenElement(213, "input");
                    __builder2.AddAttribute(214, "type", "checkbox");
                    __builder2.AddAttribute(215, "id", "checkbox");
                    __builder2.AddAttribute(216, "name", "checkbox");
                    __builder2.AddAttribute(217, "data-name", "Checkbox");
                    __builder2.AddAttribute(218, "class", "w-checkbox-input form-checkbox-input");
                    // IsShareInfo is a nullable bool, as GetValueOrDefault in Submit shows. Null
                    // renders as unchecked and becomes false when copied into SendSms on submit.
                    __builder2.AddAttribute(219, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_RegistrationViewModel.RegisterCustomer.IsShareInfo));
                    __builder2.AddAttribute(220, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _RegistrationViewModel.RegisterCustomer.IsShareInfo = __value, _RegistrationViewModel.RegisterCustomer.IsShareInfo));
                    // Marks checked, not value, as the attribute the browser updates, because this
                    // binding is on a checkbox.
                    __builder2.SetUpdatesAttributeName("checked");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(221, "\r\n                            ");
                    __builder2.AddMarkupContent(222, "<span class=\"form-checkbox-label w-form-label\" for=\"checkbox\">I would like to receive SMS and Email Marketing</span>");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(223, "\r\n                        ");
                    __builder2.OpenElement(224, "div");
                    __builder2.AddAttribute(225, "id", "tos-text");
                    __builder2.AddAttribute(226, "class", "text-block");
                    __builder2.AddMarkupContent(227, "\r\n                            By clicking on &#x27;Create Account&#x27; you agree to our ");
                    __builder2.OpenElement(228, "a");
                    // Opens the terms popup through the view model's handler, passed as the
                    // callback with this page as receiver so the page re-renders afterwards.
                    __builder2.AddAttribute(229, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _RegistrationViewModel.ExecutePopupTermsAndconditions));
                    __builder2.AddAttribute(230, "style", "border-bottom: 1px solid;cursor: pointer;");
                    __builder2.AddAttribute(231, "class", "tos-link");
                    __builder2.AddContent(232, "terms and conditions");
                    __builder2.CloseElement();
                    __builder2.AddContent(233, " & ");
                    __builder2.OpenElement(234, "a");
                    // Same pattern as the terms link, for the privacy policy popup.
                    __builder2.AddAttribute(235, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _RegistrationViewModel.ExecutePopupPrivacyPolicy));
                    __builder2.AddAttribute(236, "style", "border-bottom: 1px solid;cursor: pointer;");
                    __builder2.AddAttribute(237, "class", "tos-link");
                    __builder2.AddContent(238, "privacy policy");
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(239, "\r\n                        ");
                    // A plain submit input inside the EditForm. Clicking it triggers EditContext
                    // validation, and OnValidSubmit runs Submit only when validation succeeds.
                    __builder2.AddMarkupContent(240, "<div id=\"w-node-_0239a16c-7633-5774-2139-82ecc115972b-e2ed4ea6\" class=\"w-layout-layout two-stack wf-layout-layout\"><div id=\"w-node-_0239a16c-7633-5774-2139-82ecc115972c-e2ed4ea6\" class=\"w-layout-cell two-stack-cell\"><input type=\"submit\" value=\"Create Account\" data-wait=\"Please wait...\" class=\"btn-primary w-button\"></div>\r\n                            <div id=\"w-node-_0239a16c-7633-5774-2139-82ecc1159730-e2ed4ea6\" class=\"w-layout-cell two-stack-cell\"></div></div>");
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

    /// <summary>
    /// Used to read the current address during initialization and to move to the app root from the
    /// back button.
    /// </summary>
    [Inject]
    public NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Holds all form data, flags and messages the markup reads; the page keeps no form state of
    /// its own.
    /// </summary>
    [Inject]
    public RegistrationViewModel _RegistrationViewModel { get; set; }

    /// <summary>
    /// The name of the view model whose page comes after sign-up, as the navigation service puts it
    /// in the address.
    /// </summary>
    [Parameter]
    public string RedirectViewModel { get; set; }

    /// <summary>
    /// Must be supplied by an ancestor as a cascading value. OnInitializedAsync writes to it
    /// without a null check, so without a provider initialization throws.
    /// </summary>
    [CascadingParameter] SharedDataService _sharedDataService { get; set; }

    /// <summary>
    /// Runs only from OnValidSubmit, so validation has passed. It first syncs the marketing choice
    /// into SendSms, then posts the customer and re-renders when a non-empty result comes back.
    /// </summary>
    async Task Submit()
    {
        // The null-conditional and FirstOrDefault together skip the sync when SendSms is null or
        // empty; only the first option is ever updated.
        var sendSmsOption = _RegistrationViewModel.SendSms?.FirstOrDefault();
        if (sendSmsOption != null)
        {
            // A null IsShareInfo becomes false, e.g. an untouched checkbox leaves the first
            // SendSms option unchecked before posting.
            sendSmsOption.IsChecked = _RegistrationViewModel.RegisterCustomer.IsShareInfo.GetValueOrDefault();
        }

        // The sync above must happen first, so the post reads the current checkbox choice from
        // SendSms.
        string verifyResult = await _RegistrationViewModel.ExecutePostCustomer();


        // A whitespace-only or null result skips this extra render. The EventCallback still
        // re-renders after Submit returns either way.
        if (!string.IsNullOrWhiteSpace(verifyResult))
        {
            StateHasChanged();
        }
    }

    /// <summary>
    /// NavigateTo with an empty string resolves against the base URI, so it goes to the app root.
    /// </summary>
    void backBtnClicked()
    {
        NavigationManager.NavigateTo("");
    }

    /// <summary>
    /// The header settings are written before the first await so the first render already shows the
    /// sub-header, title and back button. Init is awaited next, and the form stays hidden until it
    /// has populated the view model.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {

        // Use for back button
        _sharedDataService.HasSubHeader = true;
        _sharedDataService.PageTitle = "Register";
        _sharedDataService.IsLandingPage = false;
        // Hands the shared service a delegate to this page's method, so the back button in the
        // header calls backBtnClicked.
        _sharedDataService.SubHeaderBackBtnAction = backBtnClicked;
        _sharedDataService.SubHeaderBackBtnText = "Back To Menu";

        // This is a case-sensitive substring test on the whole absolute address. For example,
        // /register/CheckoutPageViewModel picks checkout, while /register or
        // /register/ProfilePageViewModel picks profile; the text also matches if it appears in a
        // query string.
        if (NavigationManager.ToAbsoluteUri(NavigationManager.Uri).AbsoluteUri.Contains("CheckoutPageViewModel"))
        {
            // The PageRedirect tells the view model which page model follows a successful sign-up,
            // here the checkout page.
            await _RegistrationViewModel.Init(new PageRedirect { PageViewModel = typeof(CheckoutPageViewModel) });
        }
        else
        {
            await _RegistrationViewModel.Init(new PageRedirect { PageViewModel = typeof(ProfilePageViewModel) });
        }

        // Requests a render as soon as Init has finished, so the now-populated form replaces the
        // bare loader.
        StateHasChanged();

    }

    /// <summary>
    /// Forwards to the view model. Because the link's callback has this page as receiver, the
    /// verified note updates after it completes.
    /// </summary>
    async Task VerifyPhoneNumber()
    {
        await _RegistrationViewModel.VerifyPhoneNumber();
    }

    /// <summary>
    /// Stores the raw input text before running CmdChangeEmailEntry, so the command sees the new
    /// address. The command gets a null parameter, and e.Value must be non-null, as ToString is
    /// called on it directly.
    /// </summary>
    void OnEmailChanged(ChangeEventArgs e)
    {
        _RegistrationViewModel.RegisterCustomer.EmailAddress = e.Value.ToString();
        _RegistrationViewModel.CmdChangeEmailEntry.Execute(null);
    }

    /// <summary>
    /// Same order as the email handler: store the number into CustomerPhoneNumber, then run
    /// CmdChangeMobileEntry with a null parameter.
    /// </summary>
    void OnMobileNumberChanged(ChangeEventArgs e)
    {
        _RegistrationViewModel.CustomerPhoneNumber.Number = e.Value.ToString();
        _RegistrationViewModel.CmdChangeMobileEntry.Execute(null);
    }

    }
}
namespace __Blazor.QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.RegisterPage
{
    /// <summary>
    /// Each helper takes the field lambda as an expression so C# infers __TValue, letting
    /// ValidationMessage be created with the property's exact type. The six bodies are identical,
    /// one per ValidationMessage in the form.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// seq numbers the component frame and __seq0 its For attribute; callers pass adjacent
        /// numbers from their own sequence range.
        /// </summary>
        public static void CreateValidationMessage_0<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
        public static void CreateValidationMessage_1<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
        public static void CreateValidationMessage_2<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
        public static void CreateValidationMessage_3<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
        public static void CreateValidationMessage_4<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
        public static void CreateValidationMessage_5<__TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<__TValue>> __arg0)
        {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<__TValue>>(seq);
        __builder.AddAttribute(__seq0, "For", __arg0);
        __builder.CloseComponent();
        }
    }
}
