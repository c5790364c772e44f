using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Web.OnlineOrdering;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The site's test classes run one after another: the site keeps process-wide state (its
    /// page title, the menu service's branch and channel), as one visitor's browser does.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection
    {
    }

    /// <summary>
    /// The ordering site as its start joins it (the registration method and App), opened at the
    /// demo tenant's address with the backend at the given URLs.
    /// </summary>
    public class SiteTestContext : ServicesContext
    {
        public SiteTestContext(Globals globals)
        {
            Context.JSInterop.Mode = JSRuntimeMode.Loose;
            Context.Services.AddOnlineOrdering(globals);
            Context.Services.AddScoped<IStorageService, MemoryStorageService>();
        }

        public NavigationManager Navigation => Context.Services.GetRequiredService<NavigationManager>();

        public IRenderedComponent<App> Open(string path)
        {
            Navigation.NavigateTo("http://demo.localhost/" + path.TrimStart('/'));
            return Context.Render<App>();
        }

        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Waits until the assertion holds and nothing is loading any more, so the next click
        /// meets the screen as the customer would.
        /// </summary>
        public static void WaitFor(IRenderedComponent<App> app, Action assertion) =>
            app.WaitForAssertion(() =>
            {
                assertion();
                Assert.Empty(app.FindAll(".overlay[style*='flex']"));
            }, Patience);

        /// <summary>
        /// Finds the element and acts on it in one step on the renderer's thread, so no render
        /// can replace its handler in between.
        /// </summary>
        public static void Act(IRenderedComponent<App> app, Action action) =>
            app.InvokeAsync(action).GetAwaiter().GetResult();
    }
}
