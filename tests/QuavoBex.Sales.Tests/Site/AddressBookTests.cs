/*
 * Tests the signed-in customer's address-book page by rendering it with bUnit and reading the
 * resulting DOM through CSS selectors. Each test builds its own SiteTestContext from the fixture's
 * globals and signs in through IAccountService before opening the page. The helpers below wrap
 * each click, change or submit in Act, and poll with WaitFor because the page re-renders
 * asynchronously after every step. The fixture and its stub store are shared by every test in the
 * class, so tests find cards by name and compare store counts against a snapshot rather than fixed
 * totals.
 */
using AngleSharp.Dom;
using Bunit;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.OnlineOrdering;
using Xunit;
using static QuavoBex.Sales.Tests.Site.SiteTestContext;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The signed-in customer's address book at /account/addressBook, against the backend stand-in.
    /// </summary>
    [Collection("Site")]
    public class AddressBookTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit hands this one instance to every test in the class, so changes one test makes to
        /// the stub store are visible to the others.
        /// </summary>
        private readonly StubFixture _fixture;

        public AddressBookTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Prefix that scopes input, heading, form and validation lookups to the add/edit dialog;
        /// no element matching it means the dialog has closed.
        /// </summary>
        private const string Modal = "#modal-add-new-address";

        /// <summary>
        /// Asserts that sign-in succeeded so a failed login is reported here, not later as a
        /// missing element. It then waits for at least one name badge, so callers can use Names and
        /// Card straight away.
        /// </summary>
        private static async Task<IRenderedComponent<App>> OpenAddressBook(SiteTestContext site)
        {
            Assert.True((await site.Service<IAccountService>().SignIn("jane@example.com", "Password1!")).Success);
            var app = site.Open("/account/addressBook");
            WaitFor(app, () => Assert.NotEmpty(Names(app)));
            return app;
        }

        /// <summary>
        /// Each card's name is the text of its .maal-default-badge element.
        /// </summary>
        private static IEnumerable<string> Names(IRenderedComponent<App> app) =>
            app.FindAll(".maal-default-badge").Select(b => b.TextContent);

        /// <summary>
        /// Single throws when no card or more than one card carries that name, so names must be
        /// unique in the store whenever this is called.
        /// </summary>
        private static IElement Card(IRenderedComponent<App> app, string name) =>
            app.FindAll(".maal-item").Single(c => c.QuerySelector(".maal-default-badge").TextContent == name);

        /// <summary>
        /// The modal's inputs in order: name, postcode, street, door number, city, country.
        /// </summary>
        private static IElement Field(IRenderedComponent<App> app, int index) => app.FindAll($"{Modal} input")[index];

        /// <summary>
        /// The button text is trimmed before comparing; Single fails if the card has no such button
        /// or more than one.
        /// </summary>
        private static void Press(IElement card, string button) =>
            card.QuerySelectorAll("button").Single(b => b.TextContent.Trim() == button).Click();

        /// <summary>
        /// The same modal serves editing, so the heading text is what confirms it opened in add
        /// mode.
        /// </summary>
        private static void OpenAddModal(IRenderedComponent<App> app)
        {
            Act(app, () => Press(app.Find(".flex-between"), "Add New Address"));
            WaitFor(app, () => Assert.Equal("Add New Address", app.Find($"{Modal} .modal-heading").TextContent));
        }

        /// <summary>
        /// The change and the click are separate Act calls, so the bound postcode value is rendered
        /// before the search handler runs.
        /// </summary>
        private static void Find(IRenderedComponent<App> app, string postcode)
        {
            Act(app, () => Field(app, 1).Change(postcode));
            Act(app, () => app.Find(".postcode-search-button").Click());
        }

        /// <summary>
        /// Submitting the form, rather than clicking a button, runs the form's validation before
        /// any save.
        /// </summary>
        private static void Save(IRenderedComponent<App> app) => Act(app, () => app.Find($"{Modal} form").Submit());

        [Fact]
        public async Task A_postcode_lists_its_addresses_the_pick_fills_the_form_and_saving_adds_it()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenAddressBook(site);
            OpenAddModal(app);
            // Index 5, the country field, is filled in before the user types anything.
            Assert.Equal("United Kingdom", Field(app, 5).GetAttribute("value"));

            // The lowercase input comes back as "W1D 4TE" in field 1, so the lookup normalises the
            // postcode.
            Find(app, "w1d 4te");
            WaitFor(app, () => Assert.Equal(new[] { "12 Old Compton Street", "14 Old Compton Street" },
                app.FindAll(".address-list-modal button").Select(b => b.TextContent)));
            // Index 1 is "14 Old Compton Street"; picking it fills fields 1–4 with postcode,
            // street, door number 14 and city.
            Act(app, () => app.FindAll(".address-list-modal button")[1].Click());

            WaitFor(app, () => Assert.Empty(app.FindAll(".address-list-modal")));
            WaitFor(app, () => Assert.Equal(new[] { "W1D 4TE", "Old Compton Street", "14", "London" },
                Enumerable.Range(1, 4).Select(i => Field(app, i).GetAttribute("value"))));
            Act(app, () => Field(app, 0).Change("Office"));
            Save(app);

            WaitFor(app, () => Assert.Empty(app.FindAll(Modal)));
            WaitFor(app, () => Assert.Contains("Office", Names(app)));
            // The card shows a county, "Greater London", that comes from the lookup even though no
            // form field displays it.
            Assert.Equal(new[] { "Office", "Old Compton Street", "14", "London", "Greater London", "W1D 4TE" },
                Card(app, "Office").QuerySelector(".maal-stack-cell").Children.Select(d => d.TextContent));
        }

        [Fact]
        public async Task An_address_is_edited_made_default_and_deleted()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenAddressBook(site);

            // Field 0 holds the name and field 3 the door number; the card's .maal-address text
            // then equals the new door number "3".
            Act(app, () => Press(Card(app, "Work"), "Edit"));
            WaitFor(app, () => Assert.Equal("Work", Field(app, 0).GetAttribute("value")));
            Act(app, () => Field(app, 0).Change("Studio"));
            Act(app, () => Field(app, 3).Change("3"));
            Save(app);
            WaitFor(app, () => Assert.Empty(app.FindAll(Modal)));
            WaitFor(app, () => Assert.Equal("3", Card(app, "Studio").QuerySelector(".maal-address").TextContent));
            Assert.DoesNotContain("Work", Names(app));

            // Making Studio the default gives the previous default, Home, a "Make Default" button
            // and leaves Studio's button disabled.
            Act(app, () => Press(Card(app, "Studio"), "Make Default"));
            WaitFor(app, () => Assert.Contains("Make Default", Card(app, "Home").TextContent));
            Assert.Equal("Default Address", Card(app, "Studio").QuerySelector("button[disabled]").TextContent);

            // Home can be deleted here because it is no longer the default.
            Act(app, () => Press(Card(app, "Home"), "Delete"));
            WaitFor(app, () => Assert.DoesNotContain("Home", Names(app)));
            Assert.Contains("Studio", Names(app));
        }

        [Fact]
        public async Task An_empty_or_unknown_postcode_gets_its_message()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenAddressBook(site);
            OpenAddModal(app);

            // Searching with an empty postcode field gives its own message, which differs from the
            // one for an unknown postcode.
            Act(app, () => app.Find(".postcode-search-button").Click());
            WaitFor(app, () => Assert.Equal("Please enter a postcode", app.Find(".text-small-warning").TextContent));
            Find(app, "ZZ1 1ZZ");
            WaitFor(app, () => Assert.Equal("We could not find that postcode", app.Find(".text-small-warning").TextContent));
            Assert.Empty(app.FindAll(".address-list-modal"));
            // An input with no value attribute returns null, so null and "" both count as an empty
            // street field.
            Assert.Equal("", Field(app, 2).GetAttribute("value") ?? "");
        }

        [Fact]
        public async Task A_missing_required_field_does_not_save()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenAddressBook(site);
            // Snapshot of the shared store's count; the check below compares against this rather
            // than a fixed number.
            var saved = _fixture.Stub.Store.CustomerAddresses.Count;
            OpenAddModal(app);

            Act(app, () => Field(app, 0).Change("Gym"));
            Save(app);

            // Only the name was filled in, so the other four required fields report in form order;
            // country is absent from the list because it is prefilled.
            WaitFor(app, () => Assert.Equal(new[] { "PostCode is required!", "Street name is required!", "Door Number is required!", "City is required!" },
                app.FindAll($"{Modal} .validation-message").Select(m => m.TextContent)));
            Assert.Equal(saved, _fixture.Stub.Store.CustomerAddresses.Count);
            Assert.DoesNotContain("Gym", Names(app));
        }
    }
}
