using System.Net;
using System.Net.Sockets;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Classes;
using Xunit;

namespace QuavoBex.Sales.Tests.Stub
{
    /// <summary>
    /// Starts the stub backend in-process on a free loopback port for the tests of one class.
    /// </summary>
    public sealed class StubFixture : IAsyncLifetime
    {
        public StubServer Stub { get; private set; }

        /// <summary>
        /// Client settings for the demo system with every API base URL at the stub.
        /// </summary>
        public Globals Globals => new Globals
        {
            SystemID = 1,
            SalesConfigurationApiBaseUrl = Stub.BaseUrl,
            OrdersApiBaseUrl = Stub.BaseUrl,
            LoggingApiBaseUrl = Stub.BaseUrl,
            SalesPostCodesApiBaseUrl = Stub.BaseUrl
        };

        /// <summary>
        /// A loopback address where nothing listens.
        /// </summary>
        public static Uri Unreachable()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri($"http://127.0.0.1:{port}/");
        }

        public async Task InitializeAsync() => Stub = await StubServer.StartAsync("http://127.0.0.1:0");

        public async Task DisposeAsync() => await Stub.DisposeAsync();
    }
}
