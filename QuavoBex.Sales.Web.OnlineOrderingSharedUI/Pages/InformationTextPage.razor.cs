/*
 * Blazor page at /InformationTextPage that loads a customer information item kept in local
 * storage, has the injected view model load its content, and renders either one preformatted body
 * text or a list of FAQ questions and answers. OnParametersSetAsync returns to the root route when
 * no item is stored and skips work when the stored item is the one already shown. Otherwise it
 * shows a loader while the view model's Init runs, then fills in the sub-header (title, back text
 * and back action) through the cascaded SharedDataService. BuildRenderTree draws only the
 * WebLoader while the view model's IsBusy is true, so that flag switches between the loader and
 * the content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using System;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages;

[Route("/InformationTextPage")]
public class InformationTextPage : ComponentBase
{
    [Inject]
    public NavigationManager NavigationManager { get; set; }
    [Inject]
    public InformationTextPageViewModel _informationTextPageViewModel { get; set; }
    [CascadingParameter]
    private SharedDataService _sharedDataService { get; set; }
    [Parameter]
    public CustomerInfoItem CustomerInfoItem { get; set; }

    [Inject]
    public ILocalStorageService _localStorageService { get; set; }

    /// <summary>
    /// ID of the item last loaded, 0 until the first load; it is compared with the stored item's ID
    /// to avoid loading the same item again.
    /// </summary>
    private int _shownItemID;
    /// <summary>
    /// Handed to SharedDataService as the sub-header back action; "" resolves to the app's base
    /// URI, and false means no forced reload.
    /// </summary>
    private void backBtnClicked()
    {
        NavigationManager.NavigateTo("", false);
    }

    /// <summary>
    /// Runs again whenever the page is shown anew, e.g. for another footer link while this page is
    /// open; an item already shown is not loaded twice.
    /// </summary>
    protected async override Task OnParametersSetAsync()
    {
        // The page content comes from the item saved under DataName.CustomerInfoItem.
        CustomerInfoItem item = await _localStorageService.GetData<CustomerInfoItem>(DataName.CustomerInfoItem);
        if (item == null)
        {
            // Nothing is stored, so the page leaves for the root route and the shared header is
            // not touched.
            NavigationManager.NavigateTo("/", false);
            return;
        }
        if (item.CustomerInfoItemID == _shownItemID)
        {
            return;
        }
        // The ID is recorded before Init is awaited, so a second parameter pass with the same item
        // during the load returns at the check above instead of starting another load.
        _shownItemID = item.CustomerInfoItemID;
        // The loader shows while Init loads the item's data, instead of an empty card.
        _informationTextPageViewModel.IsBusy = true;
        // Queues a render that draws the WebLoader, which stays on screen while Init is awaited.
        StateHasChanged();
        await _informationTextPageViewModel.Init(item);
        // Init clears busy when it is done; it is set again for the header updates that follow.
        _informationTextPageViewModel.IsBusy = true;
        _sharedDataService.HasSubHeader = true;
        // Read only after Init has run, so the header shows the loaded item's title.
        _sharedDataService.PageTitle = _informationTextPageViewModel.Title;
        StateHasChanged();
        _sharedDataService.IsLandingPage = false;
        // The sub-header's back button reaches backBtnClicked through
        // SharedDataService.PerformSubHeaderBackBtnAction.
        _sharedDataService.SubHeaderBackBtnAction = backBtnClicked; 
        _sharedDataService.SubHeaderBackBtnText = "Back";
        // Clearing busy and rendering again replaces the loader with the content.
        _informationTextPageViewModel.IsBusy = false;
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While busy, only the loader is emitted and the content tree below is skipped.
        if (_informationTextPageViewModel.IsBusy)
        {
            builder.OpenComponent<WebLoader>(0);
            builder.AddAttribute(1, "IsLoading", _informationTextPageViewModel.IsBusy);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "page-inner-generic-wrapper");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "w-layout-blockcontainer container w-container");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "page-grey-card");

        // A pre element keeps the body's line breaks and spacing. Any type other than the three
        // listed leaves the grey card empty.
        switch (_informationTextPageViewModel.CustomerInfoType)
        {
            case CustomerInfoType.TermsAndConditions:
            case CustomerInfoType.PrivacyPolicy:
                builder.OpenElement(8, "pre");
                builder.AddAttribute(9, "class", "paragraph");
                builder.AddContent(10, _informationTextPageViewModel.Body);
                builder.CloseElement();
                break;
            case CustomerInfoType.Faqs:
                // Entries render in list order, as an h3 for a question or a pre for an answer; an
                // entry with neither flag set produces nothing.
                foreach (S_TextResources faq in _informationTextPageViewModel.Faqs)
                {
                    if (faq.IsQuestion)
                    {
                        builder.OpenElement(11, "h3");
                        builder.AddAttribute(12, "class", "heading-h3");
                        builder.AddContent(13, faq.Value);
                        builder.CloseElement();
                    }
                    else if (faq.IsAnswer)
                    {
                        builder.OpenElement(14, "pre");
                        builder.AddAttribute(15, "class", "paragraph");
                        builder.AddContent(16, faq.Value);
                        builder.CloseElement();
                    }
                }
                break;
        }

        // Closes the card, the container and the wrapper, in the reverse of the order they were
        // opened.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
