using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;

public class Footer : ComponentBase
{
    [Inject]
    private ILocationService _locationService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private SharedDataService SharedData { get; set; }

    [Inject]
    private IConfigurationDataService _configurationDataService { get; set; }

    [Inject]
    private ILocalStorageService _localStorageService { get; set; }

    [Inject]
    private INavService _navService { get; set; }
    
    [Inject]
    private InformationPageViewModel vm { get; set; }
    

    private List<CustomerInfoItem> _linkCustomerInfoItems;

    /// <summary>
    /// The setter calls StateHasChanged, so assigning the list after the awaits in initialization
    /// re-renders the footer with the links.
    /// </summary>
    private List<CustomerInfoItem> LinkCustomerInfoItems
    {
        get => _linkCustomerInfoItems;
        set
        {
            _linkCustomerInfoItems = value;
            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "footer");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "w-layout-blockcontainer container w-container");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "footer-inner");

        if (LinkCustomerInfoItems != null)
        {
            builder.OpenElement(6, "ul");
            builder.AddAttribute(7, "role", "list");
            builder.AddAttribute(8, "class", "footer-menu");

            // Sequence numbers 9 to 16 repeat on every pass because they identify positions in
            // this code, not individual elements.
            foreach (var item in LinkCustomerInfoItems)
            {
                // Each click handler captures its own item, so every link passes the item it
                // displays.
                var link = item;
                builder.OpenElement(9, "li");
                builder.AddAttribute(10, "class", "footer-menu-item");
                builder.OpenElement(11, "a");
                // The browser's default click action is suppressed, so the handler alone drives
                // navigation.
                builder.AddEventPreventDefaultAttribute(12, "onclick", true);
                builder.AddAttribute(13, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ExecutSelectInformation(link)));
                builder.AddAttribute(14, "aria-current", "page");
                builder.AddAttribute(15, "class", "footer-menu-item-link w--current");
                builder.AddContent(16, link.LinkResource.Value);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.AddMarkupContent(17, "<div class=\"copyrights\">© Copyright Sample Grill House</div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        var subdomain = await SharedData.GetSubDomainName(NavigationManager.Uri);

        // The shared subdomain is updated only after the country fill completes, so a failed fill
        // leaves the old value and the next initialization tries again.
        if (subdomain != SharedData.SubDomainName)
        {
            await _locationService.FillOnlineOrderingSystemCountry(subdomain);

            SharedData.SubDomainName = subdomain;
        }

        byte countryID = await _localStorageService.GetData<byte>(DataName.CountryID);
        int restaurantid = await _localStorageService.GetData<int>(DataName.RestaurantId);

        var messages = await _configurationDataService.LinkCustomerInfoItems(countryID, restaurantid);

        // The fetched items are copied into a new list, and the assignment goes through the
        // re-rendering setter.
        LinkCustomerInfoItems = new List<CustomerInfoItem>(messages);
    }


    private async Task ExecutSelectInformation(CustomerInfoItem customerInfoItem)
    {
        // The item is saved before navigation is requested.
        await _localStorageService.SetData(DataName.CustomerInfoItem, customerInfoItem);
        await _navService.NavigateTo<InformationTextPageViewModel, CustomerInfoItem>(customerInfoItem, true);
    }
}
