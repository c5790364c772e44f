/*
 * Drives the branch, branch link and Airship integration view models against the stub backend,
 * each test through a new BackOfficeContext signed in as the seeded admin. The class fixture gives
 * all four tests one StubFixture, so they read and write the same stub store. A test changes data
 * through one view model, then checks the result by reloading it or by opening a fresh view model
 * that reads it back from the backend. It looks both at the view model's fields and at the
 * messages or invalid-field lists it reports when a save is refused.
 */
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B5 branch opening times and settings, B6 branch links, B7 the Airship integration and its
    /// branch-to-unit links.
    /// </summary>
    public class BranchTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Passed to each test's BackOfficeContext, so every test in the class works on the same
        /// stub store.
        /// </summary>
        private readonly StubFixture _fixture;

        public BranchTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task A_branchs_opening_times_and_accounts_are_edited_but_a_second_head_office_is_refused()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var branches = await backOffice.Open<BranchesViewModel>();
            // The seeded branches, in the order the view model lists them.
            Assert.Equal(new[] { "Soho", "Camden", "Greenwich" }, branches.BranchesOpeningTimeDtos.Select(b => b.Name));

            // Camden is branch 2, since choosing it by name in the link test and then listing
            // branch 2 finds its link. It is not head office, so the main-branch checkbox stays
            // hidden, and it has exactly one payment account.
            await branches.GetBranchOpeningTimeByBranchId(2);
            Assert.False(branches.DisplayMainBranchCB);
            Assert.Equal("pk_test_sample_grill", Assert.Single(branches.BranchOpeningTimeDto.PaymentAccounts).PublishableKey);
            branches.BranchOpeningTimeDto.OpeningTimes = "Mon-Sun 10:00-23:00";
            // Both handlers take the dropdown's text: "1" picks payment account 1, and "0" clears
            // the loyalty scheme, which reads back as null after the save.
            branches.OnAccountChange("1");
            branches.OnSchemaChange("0");
            await branches.UpdateBranchOpeningTime();

            // Reloading from the backend shows the save was stored, not just left in the edited
            // DTO.
            await branches.GetBranchOpeningTimeByBranchId(2);
            Assert.Equal("Mon-Sun 10:00-23:00", branches.BranchOpeningTimeDto.OpeningTimes);
            Assert.Equal(1, branches.BranchOpeningTimeDto.PaymentGatewayAccountID);
            Assert.Null(branches.BranchOpeningTimeDto.LoyaltySchemeID);
            Assert.Null(branches.PageExceptionMessage);

            // Making a second branch head office is refused with a page message, and branch 1
            // keeps the checkbox that marks the main branch.
            branches.BranchOpeningTimeDto.IsHeadquaters = true;
            await branches.UpdateBranchOpeningTime();
            Assert.Equal("Failed to save the branch.", branches.PageExceptionMessage);
            await branches.GetBranchOpeningTimeByBranchId(1);
            Assert.True(branches.DisplayMainBranchCB);
        }

        [Fact]
        public async Task A_branch_link_is_added_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // Id 0 opens an empty add form; a stored link's id opens that link for editing.
            var add = await backOffice.Open<BranchLinkAddEditViewModel, int>(0);
            // The seeded system has exactly one country, and choosing it fills the branch list
            // that the next line picks from.
            await add.OnCountryChange(add.Countries.Single().CountryID.ToString());
            add.OnBranchChange(add.Branches.Single(b => b.Name == "Camden").BranchID.ToString());
            add.BranchLink.ButtonText = "Order on Deliveroo";
            add.BranchLink.Url = "https://deliveroo.example.com/camden";
            await add.Submit();
            // A successful submit goes back to the link list.
            Assert.EndsWith("/branch-links", backOffice.Service<NavigationManager>().Uri);

            // The list shows links only for the chosen country and branch, so both are set before
            // the new link's id can be read.
            var links = await backOffice.Open<BranchLinksViewModel>();
            await links.OnCountryChange("1");
            await links.OnBranchChange("2");
            var id = Assert.Single(links.BranchLinks).BranchLinkID;

            var edit = await backOffice.Open<BranchLinkAddEditViewModel, int>(id);
            edit.BranchLink.ButtonText = "Deliveroo";
            await edit.Submit();
            // Choosing the branch again reloads the list, so the edit saved through the other view
            // model shows.
            await links.OnBranchChange("2");
            Assert.Equal("Deliveroo", Assert.Single(links.BranchLinks).ButtonText);

            await links.DeleteBranchLink(id);
            Assert.Empty(links.BranchLinks);
        }

        [Fact]
        public async Task A_link_needs_a_branch_and_an_absolute_address()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<BranchLinkAddEditViewModel, int>(0);
            add.BranchLink.Url = "https://example.com/greenwich";
            // With a URL but no branch, Branch is the only field reported.
            await add.Submit();
            Assert.Equal(new[] { "Branch" }, add.InvalidFields);

            await add.OnCountryChange("1");
            add.OnBranchChange("3");
            // A relative address fails IsValidUri, and Submit then throws instead of listing an
            // invalid field.
            add.BranchLink.Url = "shop/greenwich";
            Assert.False(backOffice.ViewModel<BranchLinksViewModel>().IsValidUri(add.BranchLink.Url));
            await Assert.ThrowsAnyAsync<Exception>(() => add.Submit());

            // Neither attempt stored anything for branch 3.
            var links = await backOffice.Open<BranchLinksViewModel>();
            await links.OnBranchChange("3");
            Assert.Empty(links.BranchLinks);
        }

        [Fact]
        public async Task Airship_data_is_added_then_branches_are_linked_to_its_units_and_unlinked()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var integration = await backOffice.Open<AddEditIntegrationDataViewModel>();
            // No integration data is stored yet, so the linking section is hidden.
            Assert.False(integration.ShowBranchUnitLinkingSection);

            await integration.Submit(1);
            // An empty form reports four invalid fields, one for each of the four values filled in
            // below.
            Assert.Equal(4, integration.InvalidFields.Count);

            integration.AirshipData.GroupName = "Sample Grill";
            integration.AirshipData.Token = "airship-token";
            integration.AirshipData.AccountID = 4711;
            integration.AirshipData.DefaultUnitID = 9000;
            await integration.Submit(1);
            Assert.Equal("Airship Integration Data Added Successfully", integration.AlertContent);
            // Once saved, the unit list holds an entry with id -1, which is used later to unlink a
            // branch.
            Assert.Contains(integration.unitDataItems, u => u.id == -1);

            integration.OnDropDownChanged(9001, 1);
            integration.OnDropDownChanged(9002, 2);
            await integration.AddEditLinkingData();
            Assert.Equal("alert-success", integration.AlertClass);
            // Picking the same pair again and saving updates the link rather than adding one, so
            // every linking row afterwards has a stored LinkID.
            integration.OnDropDownChanged(9001, 1);
            await integration.AddEditLinkingData();
            Assert.DoesNotContain(integration.linkingData, l => l.LinkID == 0);

            var reopened = await backOffice.Open<AddEditIntegrationDataViewModel>();
            // With links stored, a reopened view model offers to update them.
            Assert.Equal("Update linking data", reopened.LinkingButtonName);
            // The unit for each branch row, with 0 for the branch left unlinked.
            Assert.Equal(new long[] { 9002, 0, 9001 }, reopened.Branchs.Select(b => b.UnitID));
            // Choosing -1 for the branch that had unit 9002 removes that link, leaving only 9001,
            // as the last check shows.
            reopened.OnDropDownChanged(-1, 2);
            await reopened.AddEditLinkingData();
            reopened.AirshipData.GroupName = "Sample Grill House";
            // Submitting with data already present updates it, with a different alert from the
            // first save.
            await reopened.Submit(1);
            Assert.Equal("Airship Integration Data Updated Successfully", reopened.AlertContent);

            var last = await backOffice.Open<AddEditIntegrationDataViewModel>();
            Assert.Equal("Sample Grill House", last.AirshipData.GroupName);
            Assert.Equal(9001, Assert.Single(last.AirshipData.BranchUnitLinks).UnitID);
        }
    }
}
