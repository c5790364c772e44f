/*
 * Tests the real client services against the stub backend shared by every test in the class, so
 * tests must not rely on which tokens earlier tests left behind. Token counts are read straight
 * from the stub's store to see how many tokens the ordering-site client obtained. The private
 * IntruderService subclass swaps in unknown credentials or a token of its own.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Web.Client.Common.Services;
using Xunit;

namespace QuavoBex.Sales.Tests.Stub
{
    /// <summary>
    /// The real backend client services against the stub backend.
    /// </summary>
    public class BackendClientTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public BackendClientTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Each call builds a fresh service, so a token count of one after several calls shows
        /// reuse across instances, not within one.
        /// </summary>
        private WebConfigurationDataService Configuration() => new WebConfigurationDataService(_fixture.Globals, null, null, null, null);

        private int OrderingSiteTokens()
        {
            // Locks the store while counting so the token list is read as one consistent snapshot.
            lock (_fixture.Stub.Store)
            {
                return _fixture.Stub.Store.Tokens.Count(t => t.ClientId == "quavobex_online_ordering");
            }
        }

        [Fact]
        public async Task A_token_is_fetched_once_and_reused_for_later_calls()
        {
            // Clears tokens left by earlier tests in the class so the count below reflects only
            // this test's calls.
            _fixture.Stub.Store.RevokeTokens();

            await Configuration().ShakeApiHands();
            var countries = await Configuration().SystenCountries();

            Assert.Equal("GBP", Assert.Single(countries).Currency.CurrencyCode);
            Assert.Equal(1, OrderingSiteTokens());
        }

        [Fact]
        public async Task A_channel_lists_the_branches_that_serve_it()
        {
            var delivery = await Configuration().LocationListItems(2, 1);

            // The sequence comparison also checks order: Soho must come before Camden.
            Assert.Equal(new[] { "Soho", "Camden" }, delivery.Select(l => l.LocationTitle));
            Assert.All(delivery, l => Assert.Equal(1, l.MenuID));
        }

        [Fact]
        public async Task A_postcode_gives_its_addresses_and_an_unknown_one_nothing()
        {
            var postcodes = new WebPostCodesDataService(_fixture.Globals, null, null, null, null);

            // A lower-case postcode is expected to match, while an unknown postcode yields null
            // rather than an empty result.
            var found = await postcodes.GetAddressesByPostCode("n1 9gu");
            var unknown = await postcodes.GetAddressesByPostCode("ZZ1 1ZZ");

            Assert.Equal(3, found.addresses.Count);
            Assert.Null(unknown);
        }

        [Fact]
        public async Task Web_storage_keeps_a_value_per_session_and_key()
        {
            var storage = new ConfigurationApiService(_fixture.Globals, null, null, null);
            var session = Guid.NewGuid();

            await storage.SetWebStorageData(new WebStorage { SessionID = session, Key = 4, Data = "[1,2]" });
            // Same session and key as the previous write, so the test expects this value to
            // replace "[1,2]".
            await storage.SetWebStorageData(new WebStorage { SessionID = session, Key = 4, Data = "[3]" });

            Assert.Equal(new[] { 3 }, await storage.GetWebStorageDataByDataType<List<int>>(4, session));
            // Another session with the same key must see nothing.
            Assert.Null(await storage.GetWebStorageDataByDataType<List<int>>(4, Guid.NewGuid()));
        }

        [Fact]
        public async Task A_revoked_token_is_replaced_once()
        {
            await Configuration().ShakeApiHands();
            _fixture.Stub.Store.RevokeTokens();

            await Configuration().ShakeApiHands();

            Assert.Equal(1, OrderingSiteTokens());
        }

        [Fact]
        public async Task Unknown_credentials_are_refused()
        {
            // A null forged token makes CheckToken fall back to the base behaviour, which presents
            // the unknown "intruder" credentials.
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => new IntruderService(_fixture.Globals, null).ShakeApiHands());
        }

        [Fact]
        public async Task A_forged_token_is_refused()
        {
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => new IntruderService(_fixture.Globals, "forged").ShakeApiHands());
        }

        /// <summary>
        /// A client with credentials the backend does not know, or with a token of its own making.
        /// </summary>
        private class IntruderService : WebConfigurationDataService
        {
            private readonly string _forgedToken;

            public IntruderService(Globals globals, string forgedToken) : base(globals, null, null, null, null)
            {
                // Sets the base class's credential fields after its constructor has run, replacing
                // its client ID and secret.
                _clientID = "intruder";
                _clientSecret = "guess";
                _forgedToken = forgedToken;
            }

            /// <summary>
            /// With a forged token set, the backend's token request is skipped and that string is
            /// used as is.
            /// </summary>
            protected override Task<string> CheckToken() => _forgedToken == null ? base.CheckToken() : Task.FromResult(_forgedToken);
        }
    }
}
