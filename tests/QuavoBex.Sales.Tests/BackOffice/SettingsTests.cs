/*
 * The tests cover the navigation menu's settings, editing settings by id, and renaming the system
 * record, each signing into a fresh BackOfficeContext on the shared fixture. Setting tests find an
 * id by name, load it with GetSettingBySettingId, change SettingValue and call UpdateSetting. They
 * then read the value back through IConfigurationDataService. A refused update sets
 * PageExceptionMessage and leaves the stored value as it was.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B2 the navigation menu's settings, B3 the settings list and edit, B4 the system record.
    /// </summary>
    public class SettingsTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds one StubFixture for this class through IClassFixture.
        /// </summary>
        private readonly StubFixture _fixture;

        public SettingsTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task The_menu_keeps_the_branch_and_reads_the_systems_switches()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var soho = backOffice.Stub.EncodeBranch(1);

            var menu = await backOffice.Open<NavMenuViewModel, string>(soho);
            // GetInitialSetting sets the menu switches and writes the encoded branch key and the
            // ManagePerBranch flag to local storage.
            await menu.GetInitialSetting();

            Assert.True(menu.ManageSetting);
            Assert.True(menu.ShowGeneralFeedbacks);
            Assert.False(menu.ShowOrderFeedbacks);
            var storage = backOffice.Service<ILocalStorageService>();
            Assert.Equal(soho, await storage.GetData<string>(DataName.BranchIdEncode));
            Assert.True(await storage.GetData<bool>(DataName.ManagePerBranch));
        }

        [Fact]
        public async Task A_setting_is_edited_and_read_back()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var settings = await backOffice.Open<SettingsViewModel>();
            // The id is looked up by setting name, so the test does not depend on its number.
            var id = settings.SettingListDto.Single(s => s.SettingName == "HideLandingPage").SettingId;

            await settings.GetSettingBySettingId(id);
            settings.SettingDto.SettingValue = "true";
            await settings.UpdateSetting();

            var reloaded = await backOffice.Open<SettingsViewModel>();
            await reloaded.GetSettingBySettingId(id);
            // The first view model's message is checked after the update, and a separate view
            // model confirms the stored value.
            Assert.Null(settings.PageExceptionMessage);
            Assert.Equal("true", reloaded.SettingDto.SettingValue);
            Assert.Equal("true", await backOffice.Service<IConfigurationDataService>().GetSettingsValueBySystemId("HideLandingPage"));
        }

        [Fact]
        public async Task A_value_of_the_wrong_type_and_a_read_only_setting_are_refused()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var settings = await backOffice.Open<SettingsViewModel>();

            // The first case supplies a value of the wrong type, and the second changes a
            // read-only setting.
            foreach (var (name, value) in new[] { ("ShowAllergyPopup", "maybe"), ("SystemCurrencyCode", "EUR") })
            {
                // Each case uses a fresh view model, so no message from the previous case carries
                // over.
                var refused = await backOffice.Open<SettingsViewModel>();
                await refused.GetSettingBySettingId(settings.SettingListDto.Single(s => s.SettingName == name).SettingId);
                // The value before the change is kept so the service's stored value can be
                // compared with it afterwards.
                var before = refused.SettingDto.SettingValue;
                refused.SettingDto.SettingValue = value;
                await refused.UpdateSetting();

                Assert.Equal("Failed to load the page.", refused.PageExceptionMessage);
                Assert.Equal(before, await backOffice.Service<IConfigurationDataService>().GetSettingsValueBySystemId(name));
            }
        }

        [Fact]
        public async Task The_system_record_is_renamed_but_not_to_nothing()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var system = await backOffice.Open<SystemMangementViewModel>();
            Assert.Equal("Sample Grill House", system.System.Name);

            system.System.Name = "Sample Grill House Group";
            await system.UpdateSystemData();
            // A successful rename sets the success alert class.
            Assert.Equal("alert-success", system.AlertClass);

            // A name of only a space counts as empty. The update is refused, and the stored name
            // remains the earlier rename.
            system.System.Name = " ";
            await system.UpdateSystemData();
            Assert.Equal("alert-danger", system.AlertClass);
            Assert.Equal("Sample Grill House Group", (await backOffice.Open<SystemMangementViewModel>()).System.Name);
        }
    }
}
