/*
 * The tests drive the back-office delivery screens through their view models against the shared
 * StubFixture. Each test builds a BackOfficeContext, signs in, and opens screens with
 * Open<TViewModel, TParameter>. It then changes bound fields and calls Submit, Delete or
 * OnBranchChange, and checks AlertContent, InvalidFields or a freshly reopened screen. SohoManager
 * loads the navigation menu for encoded branch 1 before any delivery screen opens, so those
 * screens start with that branch already chosen.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B10: delivery settings and radius prices, managed by the Soho branch's manager.
    /// </summary>
    public class DeliveryTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds one StubFixture for this class through IClassFixture and passes the same
        /// instance to every test in it.
        /// </summary>
        private readonly StubFixture _fixture;

        public DeliveryTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Signs in and opens the menu for Soho, whose manager manages only Soho.
        /// </summary>
        private async Task<BackOfficeContext> SohoManager()
        {
            var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // GetInitialSetting is awaited before returning, so the menu's branch setting is in
            // place before the caller opens any other screen.
            var menu = await backOffice.Open<NavMenuViewModel, string>(backOffice.Stub.EncodeBranch(1));
            await menu.GetInitialSetting();
            // The context is returned undisposed, and each caller owns it through `await using`.
            return backOffice;
        }

        [Fact]
        public async Task The_branchs_delivery_settings_and_prices_are_edited_added_and_deleted()
        {
            await using var backOffice = await SohoManager();
            // The screen is opened with branch 1's encoded key and a nullable 1. The asserts show
            // that only Soho is listed and that its radius rows end at 1.5 and 3.
            var delivery = await backOffice.Open<DeliverySettingsViewModel, Tuple<string, int?>>(Tuple.Create(backOffice.Stub.EncodeBranch(1), (int?)1));
            Assert.Equal("Soho", Assert.Single(delivery.Branches).Name);
            Assert.Equal(new[] { 1.5m, 3m }, delivery.mDeliveries.Select(p => p.ToDistance));

            // The asserts below show that the pair (1, 2) opens Soho's settings.
            var settings = await backOffice.Open<EditDeliverySettingsViewModel, Tuple<int, int>>(Tuple.Create(1, 2));
            Assert.Equal("Soho", settings.BranchName);
            settings.deliverySettings.DeliveryFixedPrice = 3.00m;
            await settings.Submit();
            Assert.Equal("Delivery Settings Updated Successfully", settings.AlertContent);
            // A fresh view model is read here instead of the edited one, so the 3.00 price must
            // have come back from the service.
            Assert.Equal(3.00m, (await backOffice.Open<EditDeliverySettingsViewModel, Tuple<int, int>>(Tuple.Create(1, 2))).deliverySettings.DeliveryFixedPrice);

            // A null third item opens the form for a new row, and Submit reports "Added". Passing
            // an existing id, as on the edit below, makes Submit report "Updated" instead.
            var add = await backOffice.Open<AddEditDeliveryPricingViewModel, Tuple<int, int, int?>>(Tuple.Create(2, 1, (int?)null));
            // The range 3 to 5 starts where the existing 3 row ends and is accepted. In the third
            // test, the range 1 to 2 falls across the 1.5 row and is refused.
            add.mDeliveries.FromDistance = 3;
            add.mDeliveries.ToDistance = 5;
            add.mDeliveries.DeliveryCharge = 3.50m;
            await add.Submit();
            Assert.Equal("Delivery Settings Added Successfully", add.AlertContent);

            // Reloading the branch refreshes mDeliveries, so the new row's id can be found by its
            // ToDistance of 5.
            await delivery.OnBranchChange("1");
            var added = delivery.mDeliveries.Single(p => p.ToDistance == 5).DeliveryRadiusPricingId;
            var edit = await backOffice.Open<AddEditDeliveryPricingViewModel, Tuple<int, int, int?>>(Tuple.Create(2, 1, (int?)added));
            edit.mDeliveries.DeliveryCharge = 4.00m;
            await edit.Submit();
            Assert.Equal("Delivery Settings Updated Successfully", edit.AlertContent);

            // The row is deleted through the settings view model opened earlier, not through a
            // pricing form.
            await settings.Delete(added);
            await delivery.OnBranchChange("1");
            // Filtering on FromDistance above 1 leaves a single 2.50 charge. That shows the added
            // 3-to-5 row, whose charge was raised to 4.00, is gone.
            Assert.Equal(new[] { 2.50m }, delivery.mDeliveries.Where(p => p.FromDistance > 1).Select(p => p.DeliveryCharge));
        }

        [Fact]
        public async Task The_screen_opens_without_a_branch_key_and_with_a_branch_of_a_two_country_system()
        {
            // This block disposes the manager's context before a second context signs in as super
            // admin.
            await using (var manager = await SohoManager())
            {
                // With neither a branch key nor an id, the screen shows no content, is not busy
                // and lists no branches.
                var keyless = await manager.Open<DeliverySettingsViewModel, Tuple<string, int?>>(Tuple.Create((string)null, (int?)null));
                Assert.Equal((false, false), (keyless.ShowContent, keyless.IsBusy));
                Assert.Empty(keyless.Branches);
            }

            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn(BackOfficeContext.SuperAdminEmail, BackOfficeContext.SuperAdminPassword);
            (await backOffice.Open<SelectSystemViewModel>()).OnSelectSystem(2);
            // System 2 is selected first. The screen then opens keyless, and the country and
            // branch are picked through its handlers, which take string ids.
            var delivery = await backOffice.Open<DeliverySettingsViewModel, Tuple<string, int?>>(Tuple.Create((string)null, (int?)null));
            await delivery.OnCountryChange("1");
            await delivery.OnBranchChange("4");
            // Reopening with only the id 4 selects branch 4 and lists both countries. The local
            // storage check shows that picking the branch stored its name, "Harbour".
            var reopened = await backOffice.Open<DeliverySettingsViewModel, Tuple<string, int?>>(Tuple.Create((string)null, (int?)4));
            Assert.Equal((2, 4, false), (reopened.Countries.Count, reopened.SelectedBranchID, reopened.IsBusy));
            Assert.Equal("Harbour", await backOffice.Service<ILocalStorageService>().GetData<string>(DataName.BranchName));
        }

        [Fact]
        public async Task Another_branchs_prices_are_not_authorized_and_an_overlapping_range_is_refused()
        {
            await using var backOffice = await SohoManager();
            // The Soho manager targets another branch's pricing, and Submit is refused with "Url
            // is Not Authorized".
            var camden = await backOffice.Open<AddEditDeliveryPricingViewModel, Tuple<int, int, int?>>(Tuple.Create(4, 2, (int?)null));
            camden.mDeliveries.FromDistance = 3;
            camden.mDeliveries.ToDistance = 4;
            await camden.Submit();
            Assert.Equal("Url is Not Authorized", camden.AlertContent);
            var camdenSettings = await backOffice.Open<EditDeliverySettingsViewModel, Tuple<int, int>>(Tuple.Create(2, 4));
            // Deleting row 3 of that branch is refused the same way, and the reopened screen still
            // holds its single row.
            await camdenSettings.Delete(3);
            Assert.Equal("Url is Not Authorized", camdenSettings.AlertContent);
            Assert.Single((await backOffice.Open<EditDeliverySettingsViewModel, Tuple<int, int>>(Tuple.Create(2, 4))).mDeliveries);

            // From 1 to 2 overlaps Soho's row ending at 1.5, and the save fails with the generic
            // alert rather than a field message.
            var overlapping = await backOffice.Open<AddEditDeliveryPricingViewModel, Tuple<int, int, int?>>(Tuple.Create(2, 1, (int?)null));
            overlapping.mDeliveries.FromDistance = 1;
            overlapping.mDeliveries.ToDistance = 2;
            await overlapping.Submit();
            Assert.Equal("Oops! Something went wrong.", overlapping.AlertContent);

            // A ToDistance equal to FromDistance fails validation with its own field message.
            overlapping.mDeliveries.ToDistance = 1;
            await overlapping.Submit();
            Assert.Equal(new[] { "To Distance must be greater than From Distance" }, overlapping.InvalidFields);
        }
    }
}
