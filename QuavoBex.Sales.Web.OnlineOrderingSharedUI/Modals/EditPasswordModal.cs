/*
 * Renders a password-change dialog inside ModalLayout, passing all of its markup through the
 * layout's PageContent fragment. The dialog reads and writes the supplied view model: while IsBusy
 * is true it shows only a loader, otherwise an EditForm bound to the view model with three
 * password inputs. The inputs use two-way binding and data-annotation validation, and a valid
 * submit runs EditPasswordCommand. The close link asks INavService to hide the popup, and
 * PasswordStateMsg is shown under the inputs whenever it has text.
 */
using Microsoft.AspNetCore.Components;
using System;
using Blazored.Modal;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

public class EditPasswordModal : ComponentBase
{
    /// <summary>
    /// Source of every value the dialog shows and of the command it runs; it must be set before the
    /// first render, because IsBusy is read on it without a null check.
    /// </summary>
    [Parameter] public EditPasswordPageViewModel _EditPasswordPageViewModel { get; set; }
    /// <summary>
    /// Injected service used only by the close link, to dismiss the popup.
    /// </summary>
    [Inject] public INavService _navService { get; set; }
   
    
    /// <summary>
    /// Builds the whole tree on each render; the integer passed first to every builder call is a
    /// fixed sequence number the renderer uses to match frames between renders, so each must stay
    /// constant and unique within this method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Everything below is handed to ModalLayout as its PageContent, so the layout decides
        // where the dialog markup appears.
        __builder.OpenComponent<QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts.ModalLayout>(0);
        __builder.AddAttribute(1, "PageContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(2, "div");
            __builder2.AddAttribute(3, "id", "modal-sign-in");
            __builder2.OpenElement(4, "div");
            __builder2.AddAttribute(5, "class", "modal-header");
            __builder2.AddMarkupContent(6, "<h3 class=\"modal-heading\">Edit Password</h3>\r\n                ");
            __builder2.OpenElement(7, "a");
            // Creating the callback with this as receiver makes the component re-render once the
            // awaited HidePopup call has finished.
            __builder2.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                // The false argument is passed through to HidePopup unchanged; its meaning is
                // decided by the service.
                await _navService.HidePopup(false);
            }));
            __builder2.AddAttribute(9, "class", "modal-close w-inline-block");
            __builder2.AddMarkupContent(10, "<div class=\"modal-close-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 512A256 256 0 1 0 256 0a256 256 0 1 0 0 512zm97.9-320l-17 17-47 47 47 47 17 17L320 353.9l-17-17-47-47-47 47-17 17L158.1 320l17-17 47-47-47-47-17-17L192 158.1l17 17 47 47 47-47 17-17L353.9 192z\"></path></svg></div>");
            // Closes the link, then the header div on the next line.
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(11, "\r\n            ");
            __builder2.OpenElement(12, "div");
            __builder2.AddAttribute(13, "class", "modal-content");
            __builder2.OpenElement(14, "div");
            __builder2.AddAttribute(15, "class", "w-form");
            // While busy, the form and its inputs are dropped from the tree and replaced by the
            // loader; when they return, the inputs are rebuilt from the view model properties, so
            // typed values survive only because they were already written back through
            // ValueChanged.
            if (_EditPasswordPageViewModel.IsBusy)
            {
                __builder2.OpenComponent<QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components.WebLoader>(16);
                // Always passes true here, since this branch runs only when IsBusy is true.
                __builder2.AddAttribute(17, "IsLoading", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_EditPasswordPageViewModel.IsBusy));
                __builder2.CloseComponent();
            }
            else
            {
                // Because Model is supplied rather than an EditContext, EditForm builds its own
                // EditContext around the view model, and the validator and inputs inside receive
                // that context by cascade.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(18);
                // OnValidSubmit fires only after validation passes; the lambda ignores the
                // EditContext and calls Execute(null) synchronously, so whatever Execute returns
                // is discarded and not awaited.
                __builder2.AddAttribute(19, "OnValidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, 
                () => { _EditPasswordPageViewModel.EditPasswordCommand.Execute(null); })));
                __builder2.AddAttribute(20, "Model", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(_EditPasswordPageViewModel));
                // These plain attributes are not EditForm parameters, so EditForm passes them on
                // to the form element it renders.
                __builder2.AddAttribute(21, "id", "email-form");
                __builder2.AddAttribute(22, "name", "email-form");
                __builder2.AddAttribute(23, "data-name", "Email Form");
                __builder2.AddAttribute(24, "method", "get");
                __builder2.AddAttribute(25, "data-wf-page-id", "64c97df5d7f471db08593f6d");
                __builder2.AddAttribute(26, "data-wf-element-id", "a375c98e-fb8d-af8b-474f-ec46f3d4b23d");
                // The context argument is the EditContext but is not used; the fields bind
                // straight to the view model.
                __builder2.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)(context => (__builder3) => {
                    // Must sit inside the EditForm so it picks up the cascaded EditContext; it
                    // checks the data-annotation attributes on the view model's properties.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(28);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(29, "\r\n                            ");
                    __builder3.OpenElement(30, "div");
                    __builder3.AddAttribute(31, "class", "review-order-add-new-address");
                    __builder3.OpenElement(32, "div");
                    __builder3.AddAttribute(33, "class", "roana-section");
                    __builder3.AddMarkupContent(34, "<label for=\"field-4\" class=\"form-label text-center\">Current Password</label>\r\n                                    ");
                    // Current-password input; Value, ValueChanged and ValueExpression together
                    // make up the two-way binding to CurrentPasswordField.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(35);
                    __builder3.AddAttribute(36, "type", "password");
                    __builder3.AddAttribute(37, "class", "form-input text-center w-input");
                    __builder3.AddAttribute(38, "name", "field-3");
                    __builder3.AddAttribute(39, "data-name", "Field 3");
                    __builder3.AddAttribute(40, "placeholder", "Enter current password");
                    __builder3.AddAttribute(41, "id", "field-3");
                    __builder3.AddAttribute(42, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_EditPasswordPageViewModel.CurrentPasswordField));
                    // Writes each committed change back into the view model, so the property
                    // always holds the latest entered text.
                    __builder3.AddAttribute(43, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _EditPasswordPageViewModel.CurrentPasswordField = __value, _EditPasswordPageViewModel.CurrentPasswordField)));
                    // InputText requires this expression to know which model field it edits;
                    // without it the component throws, and validation messages could not be tied
                    // to the field.
                    __builder3.AddAttribute(44, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => _EditPasswordPageViewModel.CurrentPasswordField));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(45, "\r\n                                    ");
                    // For has to point at the same property as the input's ValueExpression,
                    // otherwise messages for that field would not appear here.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<System.String>>(46);
                    __builder3.AddAttribute(47, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => _EditPasswordPageViewModel.CurrentPasswordField));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(48, "\r\n                                ");
                    __builder3.OpenElement(49, "div");
                    __builder3.AddAttribute(50, "class", "roana-section");
                    __builder3.AddMarkupContent(51, "<label for=\"field-4\" class=\"form-label text-center\">Password</label>\r\n                                    ");
                    // New-password input bound to PasswordField1 in the same way as the
                    // current-password input.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(52);
                    __builder3.AddAttribute(53, "type", "password");
                    __builder3.AddAttribute(54, "class", "form-input text-center w-input");
                    __builder3.AddAttribute(55, "name", "field-3");
                    __builder3.AddAttribute(56, "data-name", "Field 3");
                    __builder3.AddAttribute(57, "placeholder", "Enter new password");
                    __builder3.AddAttribute(58, "id", "field-3");
                    __builder3.AddAttribute(59, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_EditPasswordPageViewModel.PasswordField1));
                    __builder3.AddAttribute(60, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _EditPasswordPageViewModel.PasswordField1 = __value, _EditPasswordPageViewModel.PasswordField1)));
                    __builder3.AddAttribute(61, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => _EditPasswordPageViewModel.PasswordField1));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(62, "\r\n                                    ");
                    // Shows validation messages recorded for PasswordField1.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<System.String>>(63);
                    __builder3.AddAttribute(64, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => _EditPasswordPageViewModel.PasswordField1));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(65, "\r\n                                ");
                    __builder3.OpenElement(66, "div");
                    __builder3.AddAttribute(67, "class", "roana-section");
                    __builder3.AddMarkupContent(68, "<label for=\"field-4\" class=\"form-label text-center\">Confirm Password</label>\r\n                                    ");
                    // Confirmation input bound to PasswordField2; any check that it matches
                    // PasswordField1 has to come from the view model's validation, since none is
                    // made in this markup.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(69);
                    __builder3.AddAttribute(70, "type", "password");
                    __builder3.AddAttribute(71, "class", "form-input text-center w-input");
                    __builder3.AddAttribute(72, "name", "field-3");
                    __builder3.AddAttribute(73, "data-name", "Field 3");
                    __builder3.AddAttribute(74, "placeholder", "Re-enter new password");
                    __builder3.AddAttribute(75, "id", "field-3");
                    __builder3.AddAttribute(76, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_EditPasswordPageViewModel.PasswordField2));
                    __builder3.AddAttribute(77, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _EditPasswordPageViewModel.PasswordField2 = __value, _EditPasswordPageViewModel.PasswordField2)));
                    __builder3.AddAttribute(78, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => _EditPasswordPageViewModel.PasswordField2));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(79, "\r\n                                    ");
                    // Shows validation messages recorded for PasswordField2.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<System.String>>(80);
                    __builder3.AddAttribute(81, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => _EditPasswordPageViewModel.PasswordField2));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    // Closes the wrapper div that holds all three field sections.
                    __builder3.CloseElement();
                    // The status label is rendered only when PasswordStateMsg is neither null nor
                    // empty, so a blank message leaves no empty label behind.
                    if (!string.IsNullOrEmpty(_EditPasswordPageViewModel.PasswordStateMsg))
                    {
                        __builder3.OpenElement(82, "label");
                        __builder3.AddAttribute(83, "for", "field-4");
                        __builder3.AddAttribute(84, "class", "form-label text-center mt-2rem");
                        __builder3.AddContent(85, _EditPasswordPageViewModel.PasswordStateMsg);
                        __builder3.CloseElement();
                    }
                    // Plain submit input; clicking it submits the enclosing form, which makes
                    // EditForm validate and, when valid, run OnValidSubmit.
                    __builder3.AddMarkupContent(86, "<input type=\"submit\" value=\"Save Changes\" data-wait=\"Please wait...\" class=\"btn-primary _w-100 w-button mt-3rem\">");
                }));
                // Ends the EditForm; the CloseElement calls after the branch close the w-form,
                // modal-content and outer dialog divs in that order.
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        // Closes ModalLayout, matching the component opened at the top of the method.
        __builder.CloseComponent();
    }
}
