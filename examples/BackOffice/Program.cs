// The back office's services joined as that program joins them: signs in against the backend and
// lists the system's campaigns. Arguments: [backend URL] [email] [password].
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Examples.BackOffice;
using QuavoBex.Sales.Web.Client.Common.ViewModels;

// The first argument is the backend's base URL, with a local default; a malformed one makes new
// Uri throw UriFormatException.
var backend = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
// Every API points at the one backend; the Instagram bases are resolved relative to it, so a
// backend ending in a slash gets instagram/ and instagram/graph/ appended.
var globals = new Globals
{
    SalesConfigurationApiBaseUrl = backend,
    OrdersApiBaseUrl = backend,
    LoggingApiBaseUrl = backend,
    SalesPostCodesApiBaseUrl = backend,
    InstagramApiBaseUrl = new Uri(backend, "instagram/"),
    InstagramGraphApiBaseUrl = new Uri(backend, "instagram/graph/"),
    EncryptionKey = "back office example key"
};
// In-memory IJSRuntime and NavigationManager singletons stand in for the browser pieces
// AddBackOffice leaves to the host.
var services = new ServiceCollection()
    .AddBackOffice(globals)
    .AddSingleton<IJSRuntime, ConsoleJSRuntime>()
    .AddSingleton<NavigationManager, ConsoleNavigationManager>()
    .BuildServiceProvider();

// ActivatorUtilities fills the constructor from the provider, so the view model needs no
// registration; scoped services come from the root provider and so live for the whole run.
var auth = ActivatorUtilities.CreateInstance<AuthViewModel>(services);
await auth.Init();
var email = args.Length > 1 ? args[1] : "admin@example.com";
// A false login result ends the run with exit code 1; email and password fall back to defaults
// when arguments are missing.
if (!await auth.Login(new LoginDto { Email = email, Password = args.Length > 2 ? args[2] : "Admin1!" }))
{
    Console.WriteLine($"{email} could not sign in at {backend}.");
    return 1;
}
// The printed SystemID comes from the same Globals singleton the services were given.
Console.WriteLine($"Signed in as {email}, system {globals.SystemID}.");

var campaigns = ActivatorUtilities.CreateInstance<CampaignsViewModel>(services);
await campaigns.Init();
// A non-null PageExceptionMessage after Init counts as failure and exits with 1.
if (campaigns.PageExceptionMessage != null)
{
    Console.WriteLine(campaigns.PageExceptionMessage);
    return 1;
}
foreach (var campaign in campaigns.Campaigns)
{
    // Prints one line per campaign: its dates, recurrence, state, quoted message subjects and
    // filter types with their comparers.
    Console.WriteLine($"#{campaign.CampaignID} {campaign.StartDate:yyyy-MM-dd} to {campaign.EndDate:yyyy-MM-dd}, {campaign.RecurringType}, {(campaign.Enabled ? "enabled" : "disabled")}: "
        + string.Join("; ", campaign.CampaignMessages.Select(m => $"\"{m.Subject}\"")) + $" to customers by {string.Join(", ", campaign.CampaignFilters.Select(f => $"{f.FilterType} {f.FilterComparer}"))}");
}
Console.WriteLine($"{campaigns.Campaigns.Count} campaign(s).");
return 0;
