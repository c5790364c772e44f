/*
 * Starts the WebAssembly ordering site: mounts App at #app and HeadOutlet after head, then
 * registers the site's services around the configured Globals.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Web.OnlineOrdering;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var globals = new Globals();
// Bound before AddOnlineOrdering, which registers this same instance as a singleton, so every
// service sees the configured values.
builder.Configuration.Bind(globals);
builder.Services.AddOnlineOrdering(globals);

await builder.Build().RunAsync();
