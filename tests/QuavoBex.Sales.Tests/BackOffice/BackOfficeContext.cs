using Bunit;
using Microsoft.JSInterop.Infrastructure;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Examples.BackOffice;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// The back office's services as that program joins them (the example's AddBackOffice), with
    /// the backend at the stub and bUnit's JS interop and navigation manager in place of the
    /// browser: Blazored's local storage keeps its items in BrowserStorage. View models are built
    /// from these services and started the way the back office starts them.
    /// </summary>
    public sealed class BackOfficeContext : ServicesContext
    {
        /// <summary>
        /// The seeded admin of the demo system (user 2, system 1).
        /// </summary>
        public const string AdminEmail = "admin@example.com";
        public const string AdminPassword = "Admin1!";

        /// <summary>
        /// The seeded super admin (user 1), who belongs to no system.
        /// </summary>
        public const string SuperAdminEmail = "superadmin@example.com";
        public const string SuperAdminPassword = "Super1!";

        public BackOfficeContext(StubFixture fixture)
        {
            Stub = fixture.Stub.Store;
            Globals = fixture.Globals;
            Globals.SystemID = 0;
            Globals.EncryptionKey = "back office test key";

            Context.JSInterop.Mode = JSRuntimeMode.Loose;
            Context.JSInterop.AddInvocationHandler(new StorageRead(BrowserStorage));
            Context.JSInterop.AddInvocationHandler(new StorageWrite(BrowserStorage));

            Context.Services.AddBackOffice(Globals);
        }

        public Globals Globals { get; }

        /// <summary>
        /// The stub backend's store, to make input and to check what it keeps.
        /// </summary>
        public StubStore Stub { get; }

        /// <summary>
        /// The browser's local storage: each key and its JSON text.
        /// </summary>
        public Dictionary<string, string> BrowserStorage { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Signs in through the sign-in view model, as the back office's login page does.
        /// </summary>
        public async Task<AuthViewModel> SignIn(string email = AdminEmail, string password = AdminPassword)
        {
            var auth = await Open<AuthViewModel>();
            Assert.True(await auth.Login(new LoginDto { Email = email, Password = password }));
            return auth;
        }

        /// <summary>
        /// Answers localStorage.getItem from the dictionary.
        /// </summary>
        private sealed class StorageRead : JSRuntimeInvocationHandlerBase<string>
        {
            private readonly Dictionary<string, string> _items;

            public StorageRead(Dictionary<string, string> items) : base(i => i.Identifier == "localStorage.getItem", false)
            {
                _items = items;
            }

            protected override Task<string> HandleAsync(JSRuntimeInvocation invocation) =>
                Task.FromResult(_items.GetValueOrDefault((string)invocation.Arguments[0]));
        }

        /// <summary>
        /// Carries out localStorage.setItem, removeItem and clear on the dictionary.
        /// </summary>
        private sealed class StorageWrite : JSRuntimeInvocationHandler
        {
            private readonly Dictionary<string, string> _items;

            public StorageWrite(Dictionary<string, string> items) : base(i => i.Identifier is "localStorage.setItem" or "localStorage.removeItem" or "localStorage.clear", false)
            {
                _items = items;
            }

            protected override Task<IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
            {
                var key = invocation.Arguments.Count > 0 ? (string)invocation.Arguments[0] : null;
                switch (invocation.Identifier)
                {
                    case "localStorage.setItem":
                        _items[key] = (string)invocation.Arguments[1];
                        break;
                    case "localStorage.removeItem":
                        _items.Remove(key);
                        break;
                    default:
                        _items.Clear();
                        break;
                }
                return Task.FromResult<IJSVoidResult>(null);
            }
        }
    }
}
