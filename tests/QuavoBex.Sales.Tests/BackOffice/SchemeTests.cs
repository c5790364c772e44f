/*
 * The tests cover loyalty, retention and refer-a-friend schemes through their view models, each
 * test signing into a fresh BackOfficeContext. Open initialises a screen. ViewModel<T> creates one
 * uninitialised, so RetentionSchemeID can be set before Init is awaited. Failures show up in
 * InvalidFields or AlertContent, and each change is confirmed by reopening the list screen.
 */
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B19 loyalty schemes, B20 retention schemes, B23 refer-a-friend schemes.
    /// </summary>
    public class SchemeTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds one StubFixture for this class through IClassFixture.
        /// </summary>
        private readonly StubFixture _fixture;

        public SchemeTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task A_loyalty_scheme_is_added_edited_and_archived_once()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // Opening with id 0 starts a new scheme.
            var add = await backOffice.Open<AddEditLoyaltySchemeViewModel, int>(0);
            await add.Submit();
            Assert.Equal(new[] { "Loyalty sheme name is required !" }, add.InvalidFields);
            add.loyaltySchemes.Name = "sample rewards";
            // The name passes validation, but the save fails with the generic alert.
            await add.Submit();
            Assert.Equal("Oops! Something went wrong.", add.AlertContent);
            (add.loyaltySchemes.Name, add.loyaltySchemes.IsStampsEnabled, add.loyaltySchemes.NumberOfStampsForFreeItem, add.loyaltySchemes.StampProductTypeName) = ("Coffee Club", true, 8, "Coffee");
            // A successful add navigates to the scheme list instead of setting an alert.
            await add.Submit();
            Assert.EndsWith("/LoyaltySchemes", backOffice.Service<NavigationManager>().Uri);

            var list = await backOffice.Open<LoyaltySchemeViewModel>();
            var club = list.loyaltySchemes.Single(s => s.Name == "Coffee Club");
            var edit = await backOffice.Open<AddEditLoyaltySchemeViewModel, int>(club.LoyaltySchemeID);
            edit.loyaltySchemes.NumberOfStampsForFreeItem = 10;
            await edit.Submit();
            Assert.Equal("Loyalty Scheme Updated Successfully", edit.AlertContent);

            // The first archive flips IsArchived on the list's own item and shows no alert.
            // Archiving the same scheme again fails.
            await list.Archive(club.LoyaltySchemeID);
            Assert.True(club.IsArchived);
            Assert.False(list.ShowAlert);
            await list.Archive(club.LoyaltySchemeID);
            Assert.Equal("Oops! Something went wrong.", list.AlertContent);
            var stored = (await backOffice.Open<LoyaltySchemeViewModel>()).loyaltySchemes.Single(s => s.LoyaltySchemeID == club.LoyaltySchemeID);
            // The stored scheme keeps the edited count of 10 and is archived. The fields are
            // nullable byte and bool.
            Assert.Equal(((byte?)10, (bool?)true), (stored.NumberOfStampsForFreeItem, stored.IsArchived));

            // An unknown id opens without staying busy. Saving it fails, and no such scheme
            // appears in the list.
            var missing = await backOffice.Open<AddEditLoyaltySchemeViewModel, int>(999);
            Assert.False(missing.IsBusy);
            missing.loyaltySchemes.Name = "Lost scheme";
            await missing.Submit();
            Assert.Equal("Oops! Something went wrong.", missing.AlertContent);
            Assert.DoesNotContain((await backOffice.Open<LoyaltySchemeViewModel>()).loyaltySchemes, s => s.Name == "Lost scheme");
        }

        [Fact]
        public async Task A_retention_scheme_needs_its_own_name_and_days_a_branch_and_a_channel_and_is_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<AddEditRetentionSchemeViewModel>();
            // Branches are listed in name order.
            Assert.Equal(new[] { "Camden", "Greenwich", "Soho" }, add.Branches.Select(b => b.Name));
            var alerts = new List<string>();
            // The steps build on each other, and a save follows each one. The name check runs
            // first, so "We miss you" fails as an existing name. "Come back" with 30 clashes with
            // the existing scheme's days. Then 60 passes both checks and exposes the missing
            // branch, then the missing channel, until the fifth save succeeds.
            var steps = new Action[]
            {
                () => (add.RetentionScheme.RetentionName, add.RetentionScheme.RetentionDays) = ("We miss you", 60),
                () => (add.RetentionScheme.RetentionName, add.RetentionScheme.RetentionDays) = ("Come back", 30),
                () => add.RetentionScheme.RetentionDays = 60,
                () => add.AddEditRetentionDto.BranchesIds.Add(add.Branches.Single(b => b.Name == "Greenwich").BranchID),
                () => add.AddEditRetentionDto.SalesChannels.Add(add.SalesChannels.First().SalesChannelID)
            };
            foreach (var step in steps)
            {
                step();
                await add.SaveRetentionScheme();
                alerts.Add(add.AlertContent);
            }
            Assert.Equal(new[] { "Rentention name already exists", "Rentention days already exists", "Please select branch", "Please select sales channel", "Rentention saved sucessfully!" }, alerts);

            var list = await backOffice.Open<RentenationSchemeViewModel>();
            Assert.Equal(new[] { "We miss you", "Come back" }, list.RetentionSchemeList.Select(s => s.RetentionName));
            var edit = backOffice.ViewModel<AddEditRetentionSchemeViewModel>();
            edit.RetentionSchemeID = list.RetentionSchemeList[1].RetentionSchemeID;
            await edit.Init();
            // The edit loads the Greenwich branch chosen above, whose id is 3.
            Assert.Equal(new[] { 3 }, edit.AddEditRetentionDto.BranchesIds);
            edit.RetentionScheme.RetentionDays = 90;
            await edit.SaveRetentionScheme();
            Assert.Equal("Rentention saved sucessfully!", edit.AlertContent);
            // After changing the new scheme's days from 60 to 90, the list shows 30 for "We miss
            // you" and 90 for "Come back".
            Assert.Equal(new int?[] { 30, 90 }, (await backOffice.Open<RentenationSchemeViewModel>()).RetentionSchemeList.Select(s => s.RetentionDays));

            // DeleteRetention reports success, and only "We miss you" is left.
            Assert.True(await edit.DeleteRetention());
            Assert.Equal(new[] { "We miss you" }, (await backOffice.Open<RentenationSchemeViewModel>()).RetentionSchemeList.Select(s => s.RetentionName));
        }

        [Fact]
        public async Task A_retention_scheme_that_does_not_load_has_no_days_or_does_not_save_says_so()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var missing = backOffice.ViewModel<AddEditRetentionSchemeViewModel>();
            missing.RetentionSchemeID = 999;
            // An id that does not exist makes Init set the generic alert.
            await missing.Init();
            Assert.Equal("Oops! Something went wrong.", missing.AlertContent);

            var add = await backOffice.Open<AddEditRetentionSchemeViewModel>();
            add.RetentionScheme.RetentionName = "Lapsed";
            await add.SaveRetentionScheme();
            // A name without days is refused before anything is sent.
            Assert.Equal("Please enter retention days", add.AlertContent);
            add.RetentionScheme.RetentionDays = 45;
            // With the configuration API unreachable, the save's call fails and shows its own
            // message.
            backOffice.Globals.SalesConfigurationApiBaseUrl = StubFixture.Unreachable();
            await add.SaveRetentionScheme();
            Assert.Equal("could'nt saved the retention please try again later", add.AlertContent);
        }

        [Fact]
        public async Task A_refer_a_friend_scheme_needs_both_discount_types_and_is_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var schemes = await backOffice.Open<ReferaFriendSchemeVIewModel>();
            schemes.ReferaFriendScheme.ReferrerDiscountTypeText = "Percentage";
            // Setting only the referrer type makes the save return false with a message naming the
            // referred type.
            Assert.False(await schemes.SaveReferScheme());
            Assert.Equal("Please select Referred Discount Type", schemes.AlertContent);
            schemes.ReferaFriendScheme.ReferredDiscountTypeText = "FixedAmount";
            Assert.True(await schemes.SaveReferScheme());

            var page = await backOffice.Open<ReferaFriendSchemeVIewModel>();
            var added = page.ReferaFriendSchemes.Single(s => s.ReferaFriendSchemeID != 1);
            // The discount types are stored as shorts: Percentage as 0 and FixedAmount as 1.
            // Product is later read back as 2.
            Assert.Equal(((short)0, (short)1), (added.ReferrerDiscType, added.ReferredDiscType));
            await page.GetReferSchemeById(added.ReferaFriendSchemeID);
            page.ReferaFriendScheme.ReferrerDiscountTypeText = "Product";
            Assert.True(await page.SaveReferScheme());
            await page.GetReferSchemeById(added.ReferaFriendSchemeID);
            Assert.Equal(2, page.ReferaFriendScheme.ReferrerDiscType);

            // Deleting reports success, and only scheme 1 is left.
            Assert.True(await page.DeleteSchemeAsync(added.ReferaFriendSchemeID));
            Assert.Equal(new[] { 1 }, (await backOffice.Open<ReferaFriendSchemeVIewModel>()).ReferaFriendSchemes.Select(s => s.ReferaFriendSchemeID));
        }
    }
}
