/*
 * Renders a verification-code dialog inside ModalLayout by passing BuildPageContent as its
 * PageContent fragment. While the view model's IsBusy is set, only a loader is drawn. Otherwise it
 * draws a header with the title and a close link that calls INavService.HidePopup(false), followed
 * by an EditForm whose valid submit runs CheckCode. The form shows either a Verify submit button
 * or a Resend button, chosen by EnableVerifyButton. The component keeps no state of its own: every
 * text, the entered code and every flag are read from or written to the view model parameter.
 */
#nullable disable
using System;
using System.Linq.Expressions;
using Blazored.Modal;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

public class EmailSmsVerificationModal : ComponentBase
{
    [CascadingParameter]
    BlazoredModalInstance emailSmsVerificationModal { get; set; }
    [Parameter]
    public EmailSmsVerivicationPopupViewModel _EmailSmsVerivicationPopupViewModel { get; set; }
    [Inject]
    public INavService navService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each builder call keeps a fixed sequence number for its call site so that Blazor's diff
        // can match nodes between renders; new calls need numbers not used elsewhere in the same
        // method.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "modal-forgot-password");
        builder.OpenComponent<ModalLayout>(2);
        builder.AddAttribute(3, "PageContent", new RenderFragment(BuildPageContent));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        // The early return also leaves out the header and close link, so the dialog cannot be
        // closed from here until IsBusy clears and a later render draws the form.
        if (_EmailSmsVerivicationPopupViewModel.IsBusy)
        {
            builder.OpenComponent<WebLoader>(4);
            builder.AddAttribute(5, "IsLoading", _EmailSmsVerivicationPopupViewModel.IsBusy);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "modal-header");
        builder.OpenElement(8, "h3");
        builder.AddAttribute(9, "class", "modal-heading");
        builder.AddContent(10, _EmailSmsVerivicationPopupViewModel.NavBarTitle);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n                    ");
        builder.OpenElement(12, "a");
        // EventCallback.Factory.Create with this as receiver makes the component re-render once
        // the handler finishes.
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await navService.HidePopup(false)));
        builder.AddAttribute(14, "data-fancybox-close", "");
        builder.AddAttribute(15, "class", "modal-close w-inline-block");
        builder.AddMarkupContent(16, "<div class=\"modal-close-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 512A256 256 0 1 0 256 0a256 256 0 1 0 0 512zm97.9-320l-17 17-47 47 47 47 17 17L320 353.9l-17-17-47-47-47 47-17 17L158.1 320l17-17 47-47-47-47-17-17L192 158.1l17 17 47 47 47-47 17-17L353.9 192z\"></path></svg></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n                ");

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "modal-content");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "w-form");
        builder.OpenComponent<EditForm>(22);
        builder.AddAttribute(23, "Model", _EmailSmsVerivicationPopupViewModel);
        // EditForm calls this only after validation passes, so an invalid code never reaches
        // CheckCode; the command is executed with a null parameter.
        builder.AddAttribute(24, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, () => _EmailSmsVerivicationPopupViewModel.CheckCode.Execute(null)));
        builder.AddAttribute(25, "id", "email-form");
        builder.AddAttribute(26, "name", "email-form");
        builder.AddAttribute(27, "data-name", "Email Form");
        builder.AddAttribute(28, "method", "get");
        builder.AddAttribute(29, "data-wf-page-id", "64c97df5d7f471db08593f6d");
        builder.AddAttribute(30, "data-wf-element-id", "a375c98e-fb8d-af8b-474f-ec46f3d4b23d");
        // The lambda ignores the EditContext and hands back BuildVerificationForm as the child
        // fragment, so the form body reads the view model directly.
        builder.AddAttribute(31, "ChildContent", new RenderFragment<EditContext>(context => BuildVerificationForm));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildVerificationForm(RenderTreeBuilder builder)
    {
        // The validator sits inside the EditForm's child content so it picks up the cascaded
        // EditContext and checks the model's data annotations on submit.
        builder.OpenComponent<DataAnnotationsValidator>(32);
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\r\n                            ");
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "paragraph text-center color-darkred fz-18 fw-700");
        builder.AddContent(36, _EmailSmsVerivicationPopupViewModel.VerificationText);
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n                            ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "review-order-add-new-address");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "roana-section");
        builder.AddMarkupContent(42, "<label for=\"field-4\" class=\"form-label text-center\">Please, Enter your verification code here.</label>\r\n                                    ");
        builder.OpenComponent<InputText>(43);
        builder.AddAttribute(44, "class", "form-input text-center w-input");
        builder.AddAttribute(45, "name", "field-3");
        builder.AddAttribute(46, "data-name", "Field 3");
        builder.AddAttribute(47, "placeholder", "Enter verification code");
        builder.AddAttribute(48, "id", "field-3");
        // Value, ValueChanged and ValueExpression together form a manual two-way binding;
        // InputText needs ValueExpression to know which model field it edits and to report
        // validation against that field.
        builder.AddAttribute(49, "Value", _EmailSmsVerivicationPopupViewModel.VerificationCode);
        builder.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _EmailSmsVerivicationPopupViewModel.VerificationCode = value));
        Expression<Func<string>> verificationCodeExpression = () => _EmailSmsVerivicationPopupViewModel.VerificationCode;
        builder.AddAttribute(51, "ValueExpression", verificationCodeExpression);
        builder.CloseComponent();
        // The warning is drawn only when the state message has visible text; a null, empty or
        // whitespace-only message adds nothing.
        if (!string.IsNullOrWhiteSpace(_EmailSmsVerivicationPopupViewModel.VerificationCodeStateMsg))
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "text-small-warning text-center mt-1rem");
            builder.AddContent(54, _EmailSmsVerivicationPopupViewModel.VerificationCodeStateMsg);
            builder.CloseElement();
        }
        // This closes the roana-section div, so the buttons and timer text sit in the outer
        // review-order-add-new-address div.
        builder.CloseElement();

        // When enabled, Verify is a real submit button, so clicking it validates the form and then
        // runs CheckCode. Otherwise Resend is type="button", so it runs CmdResendCode without
        // submitting the form or triggering validation.
        if (_EmailSmsVerivicationPopupViewModel.EnableVerifyButton)
        {
            builder.AddMarkupContent(55, "<button type=\"submit\" class=\"btn-primary form-big mt-2rem _w-160 w-inline-block\"><div class=\"btn-text\">Verify</div></button>");
        }
        else
        {
            builder.OpenElement(56, "button");
            builder.AddAttribute(63, "type", "button");
            builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _EmailSmsVerivicationPopupViewModel.CmdResendCode.Execute(null)));
            builder.AddAttribute(58, "class", "btn-primary form-big mt-2rem _w-160 w-inline-block");
            builder.AddMarkupContent(59, "<div class=\"btn-text\">Resend</div>");
            builder.CloseElement();
        }

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "text-small-warning text-center mt-1rem");
        // TimerText is read only while rendering, so a changed value shows up only when this
        // component renders again.
        builder.AddContent(62, _EmailSmsVerivicationPopupViewModel.TimerText);
        builder.CloseElement();
        builder.CloseElement();
    }
}
