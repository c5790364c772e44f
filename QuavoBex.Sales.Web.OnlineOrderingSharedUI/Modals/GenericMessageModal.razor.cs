/*
 * Renders a general-purpose message dialog inside ModalLayout. Its title, message, trailing
 * highlighted text and up to two button captions come from a DialogPopup parameter. Confirm and
 * Cancel each run their command with its parameter when one is set, and otherwise cancel the
 * cascaded Blazored modal instance. In either case they then invoke AfterHideCallback. The close
 * icon uses the same Cancel path, so with a CancelCommand set, hiding the dialog depends on what
 * that command does.
 */
#nullable disable
using System;
using Blazored.Modal;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

public class GenericMessageModal : ComponentBase
{
    [CascadingParameter]
    BlazoredModalInstance genericMessageModal { get; set; }
    [Parameter]
    public DialogPopup DialogPopupModel { get; set; }
    [Parameter]
    public Action AfterHideCallback { get; set; }
    [Inject]
    private INavService _navService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalLayout>(0);
        builder.AddAttribute(1, "PageContent", new RenderFragment(BuildPageContent));
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", "modal-generic-action");
        builder.AddAttribute(4, "class", "modal-generic-action");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "modal-header");
        builder.OpenElement(7, "h3");
        builder.AddAttribute(8, "class", "modal-heading");
        // DialogPopupModel is dereferenced on every render, so the parameter must be supplied.
        builder.AddContent(9, DialogPopupModel.Title);
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n                ");
        builder.OpenElement(11, "a");
        // The header close icon shares Cancel with the cancel button, so both behave the same.
        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(13, "data-fancybox-close", "");
        builder.AddAttribute(14, "class", "modal-close w-inline-block");
        builder.AddMarkupContent(15, "<div class=\"modal-close-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 512A256 256 0 1 0 256 0a256 256 0 1 0 0 512zm97.9-320l-17 17-47 47 47 47 17 17L320 353.9l-17-17-47-47-47 47-17 17L158.1 320l17-17 47-47-47-47-17-17L192 158.1l17 17 47 47 47-47 17-17L353.9 192z\"></path></svg></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n            ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "modal-content");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "paragraph text-center color-darkred fz-18 fw-700");
        builder.AddContent(21, DialogPopupModel.Message);
        // The space and span are always added, even when SpecialFormatTextAtMessageEnd is empty;
        // the span only carries the extra styling for text placed after the message.
        builder.AddContent(22, " ");
        builder.OpenElement(23, "span");
        builder.AddAttribute(24, "class", "popup-special-text");
        builder.AddContent(25, DialogPopupModel.SpecialFormatTextAtMessageEnd);
        builder.CloseElement();
        builder.CloseElement();

        // The button row is drawn only when at least one caption is non-empty. For example,
        // ConfirmButtonText "OK" with an empty CancelButtonText gives a single OK button. With
        // both empty, only the close icon can dismiss the dialog.
        if (!string.IsNullOrEmpty(DialogPopupModel.ConfirmButtonText) || !string.IsNullOrEmpty(DialogPopupModel.CancelButtonText))
        {
            builder.OpenElement(26, "div");
            if (!string.IsNullOrEmpty(DialogPopupModel.ConfirmButtonText))
            {
                builder.OpenElement(27, "button");
                builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                builder.AddAttribute(29, "class", "btn-primary form-big mt-2rem _w-160 w-inline-block");
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "btn-text");
                builder.AddContent(32, DialogPopupModel.ConfirmButtonText);
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrEmpty(DialogPopupModel.CancelButtonText))
            {
                builder.OpenElement(33, "button");
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                builder.AddAttribute(35, "class", "btn-primary form-big mt-2rem _w-160 w-inline-block");
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "btn-text");
                builder.AddContent(38, DialogPopupModel.CancelButtonText);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task close()
    {
        await Cancel();
    }
    /// <summary>
    /// ConfirmCommand.Execute is a synchronous call and is not awaited, so AfterHideCallback runs
    /// as soon as Execute returns. Without a command, genericMessageModal must have been cascaded,
    /// since CancelAsync is called on it directly.
    /// </summary>
    public async Task Confirm()
    {
        if (DialogPopupModel?.ConfirmCommand != null)
        {
            DialogPopupModel?.ConfirmCommand.Execute(DialogPopupModel.ConfirmCommanParameter);
        }
        else
        {
            await genericMessageModal.CancelAsync();
        }
        AfterHideCallback?.Invoke();
    }
    /// <summary>
    /// Mirrors Confirm with CancelCommand and CancelCommanParameter. AfterHideCallback runs after
    /// either branch, so it fires even when the command leaves the dialog open.
    /// </summary>
    public async Task Cancel()
    {
        if (DialogPopupModel?.CancelCommand != null)
        {
            DialogPopupModel?.CancelCommand.Execute(DialogPopupModel.CancelCommanParameter);
        }
        else
        {
            await genericMessageModal.CancelAsync();
        }
        AfterHideCallback?.Invoke();
    }
}
