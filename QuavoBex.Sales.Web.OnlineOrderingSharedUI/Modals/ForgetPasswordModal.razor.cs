/*
 * Renders the forgot-password dialog inside ModalLayout. It draws a fixed header whose close link
 * calls INavService.HidePopup(false), then either a loader while IsBusy or an EditForm bound to
 * ResetPasswordPageViewModel. The form collects EmailOrMobileNumber and, when ResetByPhoneNumber
 * is set, puts a country dialing-code select in front of it. On a valid submit it passes
 * EmailOrMobileNumber to ExecuteCheckExistCmd. The label, placeholder and state message all come
 * from the view model, so this class only lays them out and binds input back into it.
 */
#nullable disable
using System;
using System.Linq.Expressions;
using Blazored.Modal;
using Blazored.Modal.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

public class ForgetPasswordModal : ComponentBase
{
    [CascadingParameter] private BlazoredModalInstance forgetPasswordModal { get; set; }
    [CascadingParameter] private IModalService Modal { get; set; }
    [Inject] private INavService _navService { get; set; }
    [Parameter] public ResetPasswordPageViewModel _ResetPasswordPageViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant per call site so Blazor can diff the tree between renders.
        builder.OpenComponent<ModalLayout>(0);
        builder.AddAttribute(1, "PageContent", new RenderFragment(BuildPageContent));
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", "modal-sign-in");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "modal-header");
        builder.AddMarkupContent(6, "<h3 class=\"modal-heading\">Forgot password</h3>\r\n                ");
        builder.OpenElement(7, "a");
        // Creating the callback with this as receiver makes the component re-render after the
        // popup call completes.
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await _navService.HidePopup(false)));
        builder.AddAttribute(9, "class", "modal-close w-inline-block");
        builder.AddMarkupContent(10, "<div class=\"modal-close-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 512A256 256 0 1 0 256 0a256 256 0 1 0 0 512zm97.9-320l-17 17-47 47 47 47 17 17L320 353.9l-17-17-47-47-47 47-17 17L158.1 320l17-17 47-47-47-47-17-17L192 158.1l17 17 47 47 47-47 17-17L353.9 192z\"></path></svg></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n            ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "modal-content");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "w-form");
        // The busy check is inside the form wrapper, so the header and close link stay visible
        // while the loader shows.
        if (_ResetPasswordPageViewModel.IsBusy)
        {
            builder.OpenComponent<WebLoader>(16);
            builder.AddAttribute(17, "IsLoading", _ResetPasswordPageViewModel.IsBusy);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<EditForm>(18);
            // The handler is awaited through the EventCallback. ComponentBase re-renders when the
            // handler first yields and again when it finishes, so a busy flag set before the first
            // await can bring up the loader. Only EmailOrMobileNumber is passed. The selected
            // dialing code stays on CustomerPhoneNumber.Code for the view model to read itself.
            builder.AddAttribute(19, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, async () => await _ResetPasswordPageViewModel.ExecuteCheckExistCmd(_ResetPasswordPageViewModel.EmailOrMobileNumber)));
            builder.AddAttribute(20, "Model", _ResetPasswordPageViewModel);
            builder.AddAttribute(21, "id", "email-form");
            builder.AddAttribute(22, "name", "email-form");
            builder.AddAttribute(23, "data-name", "Email Form");
            builder.AddAttribute(24, "method", "get");
            builder.AddAttribute(25, "data-wf-page-id", "64c97df5d7f471db08593f6d");
            builder.AddAttribute(26, "data-wf-element-id", "a375c98e-fb8d-af8b-474f-ec46f3d4b23d");
            // The EditContext argument is ignored; BuildResetForm reads the view model directly.
            builder.AddAttribute(27, "ChildContent", new RenderFragment<EditContext>(context => BuildResetForm));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildResetForm(RenderTreeBuilder builder)
    {
        // The validator must render inside EditForm's child content to receive the cascaded
        // EditContext that data-annotation checks run against.
        builder.OpenComponent<DataAnnotationsValidator>(28);
        builder.CloseComponent();
        builder.AddMarkupContent(29, "\r\n                            ");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "review-order-add-new-address ");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "roana-section w-layout-cell two-stack-cell");
        builder.OpenElement(34, "label");
        builder.AddAttribute(35, "for", "field-4");
        builder.AddAttribute(36, "class", "form-label text-center");
        builder.AddContent(37, _ResetPasswordPageViewModel.PasswordResetLabel);
        builder.CloseElement();
        builder.AddMarkupContent(38, "\r\n                                    ");

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "style", "display: flex; width: 100%; align-items: center;");
        // The select exists only for phone resets, and then CustomerPhoneNumber and
        // CountryDialingCodes must be non-null, because both are dereferenced here.
        if (_ResetPasswordPageViewModel.ResetByPhoneNumber)
        {
            builder.OpenElement(41, "select");
            builder.AddAttribute(42, "class", "form-input w-input");
            builder.AddAttribute(43, "style", "width: 60px; padding: 5px; font-size: 14px; margin: 0;");
            // These three calls make up a manual @bind on the select. The current Code is
            // formatted as the value, onchange writes the chosen string back to Code, and
            // SetUpdatesAttributeName("value") tells the renderer that the event changes the value
            // attribute, so its stored copy stays in step with the browser.
            builder.AddAttribute(44, "value", BindConverter.FormatValue(_ResetPasswordPageViewModel.CustomerPhoneNumber.Code));
            builder.AddAttribute(45, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => _ResetPasswordPageViewModel.CustomerPhoneNumber.Code = value, _ResetPasswordPageViewModel.CustomerPhoneNumber.Code));
            builder.SetUpdatesAttributeName("value");
            // Each option uses the same dialing-code string for its value and its text, so the
            // value written back is exactly the listed code.
            foreach (string dialingCode in _ResetPasswordPageViewModel.CountryDialingCodes)
            {
                builder.OpenElement(46, "option");
                builder.AddAttribute(47, "value", dialingCode);
                builder.AddContent(48, dialingCode);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // The text input is drawn in both modes; for a phone reset it sits after the select in the
        // same flex row and takes the remaining width.
        builder.OpenComponent<InputText>(49);
        builder.AddAttribute(50, "style", "flex-grow: 1; margin-left: 0; padding: 5px;");
        builder.AddAttribute(51, "class", "form-input text-center w-input");
        builder.AddAttribute(52, "name", "field-3");
        builder.AddAttribute(53, "data-name", "Field 3");
        builder.AddAttribute(54, "placeholder", _ResetPasswordPageViewModel.PasswordReserPlaceHolder);
        builder.AddAttribute(55, "id", "field-3");
        // Value, ValueChanged and ValueExpression bind the input two ways to EmailOrMobileNumber,
        // and InputText needs ValueExpression to identify the field.
        builder.AddAttribute(56, "Value", _ResetPasswordPageViewModel.EmailOrMobileNumber);
        builder.AddAttribute(57, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _ResetPasswordPageViewModel.EmailOrMobileNumber = value));
        Expression<Func<string>> emailOrMobileNumberExpression = () => _ResetPasswordPageViewModel.EmailOrMobileNumber;
        builder.AddAttribute(58, "ValueExpression", emailOrMobileNumberExpression);
        builder.CloseComponent();
        builder.AddMarkupContent(59, "\r\n                                    ");
        builder.OpenComponent<ValidationMessage<string>>(60);
        // Reusing the same expression makes the message resolve to the same field identifier as
        // the input, so it shows exactly that field's validation errors.
        builder.AddAttribute(61, "For", emailOrMobileNumberExpression);
        builder.CloseComponent();
        // These two closes end the flex row and the roana-section cell, so the state message and
        // submit button fall in the outer div.
        builder.CloseElement();
        builder.CloseElement();

        // The check uses IsNullOrEmpty, so a whitespace-only message still renders a label.
        if (!string.IsNullOrEmpty(_ResetPasswordPageViewModel.EmailOrMobileNumberStateMsg))
        {
            builder.OpenElement(62, "label");
            builder.AddAttribute(63, "for", "field-4");
            builder.AddAttribute(64, "class", "form-label text-center");
            builder.AddContent(65, _ResetPasswordPageViewModel.EmailOrMobileNumberStateMsg);
            builder.CloseElement();
        }
        // A submit button, so clicking it validates the form before OnValidSubmit runs the check.
        builder.AddMarkupContent(66, "<button type=\"submit\" class=\"btn-primary form-big mt-2rem _w-160 w-inline-block\"><div class=\"btn-text\">Submit</div></button>");
        builder.CloseElement();
    }
}
