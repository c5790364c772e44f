// The core library's example: its location, sales-channel, menu and bag services, over the web
// services of 002 joined as the back office joins them, choose a shop's first channel and branch,
// list the menu and fill a bag. Arguments: [backend URL] [shop sub-domain].
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Examples.BackOffice;
using QuavoBex.Sales.Web.Client.Common;

var backend = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
var globals = new Globals
{
    SystemID = 1,
    SalesConfigurationApiBaseUrl = backend,
    OrdersApiBaseUrl = backend,
    LoggingApiBaseUrl = backend,
    SalesPostCodesApiBaseUrl = backend,
    EncryptionKey = "core example key"
};
var services = new ServiceCollection()
    .AddBackOffice(globals)
    .AddSingleton<IJSRuntime, ConsoleJSRuntime>()
    .AddSingleton<NavigationManager, ConsoleNavigationManager>()
    .AddScoped<IPhotoService, WebPhotoService>()
    .AddScoped<IBagService, BagService>()
    .AddScoped<IMenuService, MenuService>()
    .AddScoped<ILocationService, LocationService>()
    .AddScoped<ISalesChannelService, SalesChannelService>()
    .BuildServiceProvider();
var data = services.GetRequiredService<IConfigurationDataService>();
var storage = services.GetRequiredService<ILocalStorageService>();

// The shop, its first sales channel and that channel's first branch.
var location = services.GetRequiredService<ILocationService>();
var shop = args.Length > 1 ? args[1] : "demo";
await location.FillOnlineOrderingSystemCountry(shop);
var countryId = await storage.GetData<byte>(DataName.CountryID);
if (countryId == 0)
{
    Console.WriteLine($"{backend} knows no shop \"{shop}\" in system {globals.SystemID}.");
    return 1;
}
var channel = (await data.GetSalesChannelBySystemID()).First();
await services.GetRequiredService<ISalesChannelService>().ChangeSalesChannel(channel, false);
var branch = (await data.LocationListItems(channel.SalesChannelID, countryId)).First();
await location.ChangeLocation(branch, false, null, null, null);

var menu = services.GetRequiredService<IMenuService>();
menu.SalesChannelID = channel.SalesChannelID;
Console.WriteLine($"{channel.ChannelName} at {branch.LocationTitle}, menu {await menu.GetMenuIdByActiveTime()}:");
var groups = await menu.GetProductList();
foreach (var group in groups)
    Console.WriteLine($"  {group.CategoryName}: " + string.Join(", ", group.Select(p => $"{p.ProductName} {p.Currency}{p.ProductPrice}")));

// The first product with the first choice of each group it requires, and two of the last.
var bagService = services.GetRequiredService<IBagService>();
var first = await data.GetProductDetails(groups.First().First().ItemID);
var choices = first.ProductOptions.Where(g => g.ForcedChoice).Select(g => g.OptionItems.First()).ToList();
await bagService.AddToBag(first, 1, choices, false);
var last = groups.Last().Last();
var count = await bagService.AddToBag(last.ProductVariantID, last.ProductName, decimal.Parse(last.ProductPrice, CultureInfo.InvariantCulture), 2,
    null, last.Currency, first.CurrencyCode, null, null, last.CategoryId, true);

var bag = await storage.GetData<BagUIModel>(DataName.Bag);
foreach (var line in bag.BagOrderItems)
    Console.WriteLine($"{line.ProductQuantity} x {line.ProductTitle}" + string.Concat(line.ProductOptions?.Select(o => $", {o.Name}") ?? Array.Empty<string>()) + $" {bag.CurrencySymbol}{line.ProductTotal:0.00}");
Console.WriteLine($"{count} item(s) in the bag, subtotal {bag.CurrencySymbol}{bag.Subtotal:0.00}.");
return 0;
