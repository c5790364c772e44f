/*
 * Drives back-office sign-in through the AuthViewModel against the stub backend. Each test checks
 * the outcome in three places: the principal from the CustomAuthenticationStateProvider, the
 * system id in Globals, and the browser storage the context exposes. Each test builds its own
 * BackOfficeContext from the shared StubFixture and disposes it asynchronously, so storage starts
 * empty for every test. An admin's login issues the token at once. A super admin stays
 * unauthenticated until a system is picked and SetToken runs; SetSystemID then restores or drops
 * that pick, as a reload would.
 */
using System.Security.Claims;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.Helper;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B1: back-office sign-in and sign-out, the auth state and the super admin's system pick.
    /// </summary>
    public class SignInTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Built once by xUnit for the whole class and handed to each test instance through the
        /// constructor.
        /// </summary>
        private readonly StubFixture _fixture;

        public SignInTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Reads the principal from the provider on every call, so each assertion sees the state
        /// left by the preceding login, logout or storage change.
        /// </summary>
        private static async Task<ClaimsPrincipal> User(BackOfficeContext backOffice) =>
            (await backOffice.Service<CustomAuthenticationStateProvider>().GetAuthenticationStateAsync()).User;

        [Fact]
        public async Task An_admin_signs_in_into_the_system_and_signs_out()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            var auth = await backOffice.Open<AuthViewModel>();

            // A wrong password is refused and must leave no authenticated user behind.
            Assert.False(await auth.Login(new LoginDto { Email = BackOfficeContext.AdminEmail, Password = "wrong" }));
            Assert.False((await User(backOffice)).Identity.IsAuthenticated);

            Assert.True(await auth.Login(new LoginDto { Email = BackOfficeContext.AdminEmail, Password = BackOfficeContext.AdminPassword }));
            var user = await User(backOffice);
            Assert.True(user.Identity.IsAuthenticated);
            Assert.Equal("Alex Manager", user.Identity.Name);
            // The ids travel as string claims; the same user id 2 is also kept encrypted in local
            // storage and is read back as an int below.
            Assert.Equal("2", user.FindFirst("UserID").Value);
            Assert.Equal("1", user.FindFirst("SystemID").Value);
            Assert.Equal(1, backOffice.Globals.SystemID);
            Assert.Equal(2, await backOffice.Service<ILocalStorageService>().GetEncryptedData<int>(DataName.UserId));

            await auth.LogoutUser();

            Assert.False((await User(backOffice)).Identity.IsAuthenticated);
            // Logout must remove every stored entry, not only the token.
            Assert.Empty(backOffice.BrowserStorage);
        }

        [Fact]
        public async Task A_super_admin_picks_a_system_which_a_reload_restores()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            var auth = await backOffice.SignIn(BackOfficeContext.SuperAdminEmail, BackOfficeContext.SuperAdminPassword);
            Assert.True(auth.IsSuperAdmin);
            // A super admin's sign-in alone does not authenticate; a system has to be chosen
            // first.
            Assert.False((await User(backOffice)).Identity.IsAuthenticated);

            var systems = await backOffice.Open<SelectSystemViewModel>();
            Assert.Equal(new[] { "Harbour Cafe", "Sample Grill House" }, systems.PosSystems.Select(s => s.Name));
            systems.OnSelectSystem(systems.PosSystems.Single(s => s.Name == "Harbour Cafe").SystemID);
            // Selecting a system does not sign in by itself; SetToken issues the token for the
            // picked system.
            await auth.SetToken();

            var user = await User(backOffice);
            Assert.True(user.Identity.IsAuthenticated);
            Assert.Equal("superadmin", user.FindFirst(ClaimTypes.Role).Value);

            // Zeroing the global imitates a reload, so SetSystemID has to read the stored pick
            // back, here system 2.
            backOffice.Globals.SystemID = 0;
            await backOffice.ViewModel<AuthViewModel>().SetSystemID();
            Assert.Equal(2, backOffice.Globals.SystemID);
        }

        [Fact]
        public async Task A_super_admin_without_a_saved_system_is_signed_out_on_reload()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            var auth = await backOffice.SignIn(BackOfficeContext.SuperAdminEmail, BackOfficeContext.SuperAdminPassword);
            await auth.SetToken();
            // Only the saved system id is removed and the token stays, so the reload finds a token
            // with no system to restore and must sign out.
            await backOffice.Service<ILocalStorageService>().ClearData(DataName.SystemId);

            await backOffice.ViewModel<AuthViewModel>().SetSystemID();

            Assert.Empty(backOffice.BrowserStorage);
        }

        [Fact]
        public async Task A_stored_token_that_does_not_decrypt_signs_the_user_out()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // Overwrites the stored token with a value that does not decrypt; reading the auth
            // state must then report no user and empty the storage.
            await backOffice.Service<ILocalStorageService>().SetData(DataName.BackofficeUserToken, "bm90IGVuY3J5cHRlZCBoZXJl");

            Assert.False((await User(backOffice)).Identity.IsAuthenticated);
            Assert.Empty(backOffice.BrowserStorage);
        }
    }
}
