// Stand-in for the product's backend REST API: builds, starts and stops the app, from Program or from tests.
using AutoMapper;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using QuavoBex.Sales.Api.Stub.Endpoints;
using QuavoBex.Sales.Core.Mappers;

namespace QuavoBex.Sales.Api.Stub
{
    /// <summary>
    /// The running stand-in backend: its base URL and its in-memory store. Start it on
    /// "http://127.0.0.1:0" to get a free loopback port.
    /// </summary>
    public sealed class StubServer : IAsyncDisposable
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        private readonly WebApplication _app;

        private StubServer(WebApplication app, StubStore store, Uri baseUrl)
        {
            _app = app;
            Store = store;
            BaseUrl = baseUrl;
        }

        /// <summary>
        /// The address it listens on, e.g. http://127.0.0.1:5080/.
        /// </summary>
        public Uri BaseUrl { get; }

        public StubStore Store { get; }

        /// <summary>
        /// Seeds a new store from the seed file (seed.json beside the app unless another is named)
        /// and starts serving on the URL.
        /// </summary>
        public static async Task<StubServer> StartAsync(string url = DefaultUrl, string seedPath = null)
        {
            var store = StubStore.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddCors();
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(new MapperConfiguration(cfg => cfg.AddProfile<ConfigurationMappingProfile>()).CreateMapper());

            var app = builder.Build();
            app.UseCors(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
            app.UseBearerTokens(store);
            app.MapTokenEndpoints();
            app.MapOutboxEndpoints();
            app.MapLoggingEndpoints();
            app.MapPostcodeEndpoints();
            app.MapRalbeFenEndpoints();
            app.MapHostedCheckoutEndpoints();
            app.MapStripeEndpoints();
            app.MapCheckoutComEndpoints();
            app.MapPayPalEndpoints();
            app.MapInstagramStandInEndpoints();
            var system = app.MapGroup("/api/System/{systemId:int}");
            system.MapSystemEndpoints();
            system.MapWebStorageEndpoints();
            system.MapTextEndpoints();
            system.MapSalesChannelEndpoints();
            system.MapBranchEndpoints();
            system.MapCustomerEndpoints();
            system.MapPasswordEndpoints();
            system.MapAccountEndpoints();
            system.MapLoyaltyEndpoints();
            system.MapVoucherEndpoints();
            system.MapBackOfficeEndpoints();
            system.MapBranchAdminEndpoints();
            system.MapMessagingAccountEndpoints();
            system.MapPaymentGatewayEndpoints();
            system.MapDeliveryEndpoints();
            system.MapCustomerAdminEndpoints();
            system.MapCampaignEndpoints();
            system.MapPaymentMethodEndpoints();
            system.MapMenuEndpoints();
            system.MapBagEndpoints();
            system.MapFeedbackEndpoints();
            system.MapContentEndpoints();
            system.MapMessageTemplateEndpoints();
            system.MapLoyaltyAdminEndpoints();
            system.MapVoucherAdminEndpoints();
            system.MapInstagramEndpoints();
            system.MapOrderEndpoints();
            system.MapCatalogueEndpoints();
            system.MapAppEndpoints();

            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new StubServer(app, store, new Uri(address.TrimEnd('/') + "/"));
        }

        /// <summary>
        /// Completes when the app is asked to stop (Ctrl+C when run from the command line).
        /// </summary>
        public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
