/*
 * Drives the app's view models against the stub backend to check the categories page, the landing
 * page's country choice, changing country and display language, and choosing a branch. Each test
 * creates an AppTestContext, seeds it with Shop or a country lookup, opens a view model and runs
 * its commands. It then reads the recorded navigation and popup calls through Names and Last,
 * along with the values written to storage. Commands run asynchronously, so assertions on later
 * calls first wait with Until, and Calls.Clear resets the record between steps.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Stub;
using Xunit;
using static QuavoBex.Sales.Tests.ServicesContext;

namespace QuavoBex.Sales.Tests.Core
{
    /// <summary>
    /// The app's categories page, country, language and location choices (jobs C5 to C8).
    /// </summary>
    public class CountryAndLocationTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by every test in the class through xUnit's class fixture, so each test's own
        /// AppTestContext works against the same stub backend.
        /// </summary>
        private readonly StubFixture _fixture;

        public CountryAndLocationTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task The_categories_page_lists_the_branchs_categories_shows_the_allergy_notice_and_opens_a_category()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);

            var page = await app.Open<CategoriesPageViewModel>();
            Assert.Equal(new[] { "Burgers", "Sides", "Drinks" }, page.Categories.Select(c => c.ItemBtnMainText));
            Assert.Equal(("Collection", "Greenwich"), (page.SalesChannelName, page.LocationTitle));
            // Opening the categories page shows the allergy popup and records no other call.
            Assert.Equal(new[] { "Popup<AllergiesPopupViewModel>" }, app.Names());
            page.CmdSelectCategory.Execute(2);

            await Until(() => app.Names().Contains("NavigateTo<ProductListViewModel>"));
            var header = (List<HeaderCategoriesListItemUIModel>)app.Last("NavigateTo<ProductListViewModel>").Args[0];
            // The header passed to the product list puts the chosen category, Sides, first and
            // active, with the others after it in their menu order.
            Assert.Equal(new[] { ("Sides", true), ("Burgers", false), ("Drinks", false) }, header.Select(h => (h.CategoryName, h.IsActive)));
        }

        [Fact]
        public async Task A_menu_of_one_category_goes_straight_to_its_products_and_a_branch_without_a_menu_or_a_country_without_branches_leaves_for_the_landing_page()
        {
            await using var demo = new AppTestContext(_fixture);
            await demo.Shop("demo", 1, 3);
            // With sales channel 2 stored for the demo shop, opening the categories page sends the
            // app to the landing page and resets the address to the site root.
            await demo.Storage.SetData(DataName.SalesChannelID, 2);
            demo.Navigation.NavigateTo("http://localhost/menu");

            await demo.Open<CategoriesPageViewModel>();
            Assert.Equal(new[] { "NavigateTo<LandingPageViewModel>" }, demo.Names());
            Assert.Equal("http://localhost/", demo.Navigation.Uri);

            await using var harbour = new AppTestContext(_fixture, 2);
            await harbour.Shop("harbour", 6, 4);
            // The harbour menu has a single category, so the page navigates straight to the
            // product list and then records RemoveLastView.
            await harbour.Open<CategoriesPageViewModel>();
            Assert.Equal(new[] { "NavigateTo<ProductListViewModel>", "RemoveLastView" }, harbour.Names());

            // The Harbour Cafe has no branch in Ireland.
            harbour.Calls.Clear();
            await harbour.Storage.SetData(DataName.CountryID, (byte)2);
            await harbour.Storage.SetData(DataName.BranchID, 0);
            await harbour.Open<CategoriesPageViewModel>();
            Assert.Equal(new[] { "NavigateTo<LandingPageViewModel>" }, harbour.Names());
        }

        [Fact]
        public async Task One_country_goes_straight_in_and_several_open_the_list_to_choose_from()
        {
            await using var demo = new AppTestContext(_fixture);
            // Loads the demo system's countries into the location service. The landing button text
            // and what its command does then depend on how many countries there are.
            await demo.Service<ILocationService>().FillOnlineOrderingSystemCountry("demo");

            var landing = await demo.Open<LandingPageViewModel>();
            Assert.Equal("Press here to continue", landing.BtnText);
            landing.CmdDisplayCountries.Execute(null);
            await Until(() => demo.Names().Contains("NavigateTo<IndexTabbedPageViewModel>"));
            // After the command has run, it reports that it cannot execute again.
            Assert.False(landing.CmdDisplayCountries.CanExecute(null));

            await using var app = new AppTestContext(_fixture, 2);
            await app.Service<ILocationService>().FillOnlineOrderingSystemCountry("harbour");
            landing = await app.Open<LandingPageViewModel>();
            Assert.Equal("Select A Country", landing.BtnText);
            landing.CmdDisplayCountries.Execute(null);
            await Until(() => app.Names().Contains("PopupList<LandingCountryListViewModel>"));
            // The list view model is opened with the same country list the landing page passed to
            // PopupList, so its IdNameList reflects the harbour system's countries.
            var list = await app.OpenList<LandingCountryListViewModel, List<Country>>((List<Country>)app.Last("PopupList<LandingCountryListViewModel>").Args[0]);
            Assert.Equal(new Dictionary<int, string> { { 1, "United Kingdom" }, { 2, "Ireland" } }, list.IdNameList);
            list.SelectListItem.Execute(new KeyValuePair<int, string>(2, "Ireland"));

            await Until(() => app.Names().Contains("ClearBackStack"));
            // Picking a country hides the popup, opens the tabbed index page and clears the back
            // stack, in that order, and stores the chosen system country.
            Assert.Equal(new[] { "PopupList<LandingCountryListViewModel>", "HidePopup", "NavigateTo<IndexTabbedPageViewModel>", "ClearBackStack" }, app.Names());
            Assert.Equal("Ireland", (await app.Storage.GetData<SystemsCountries>(DataName.SystemCountry)).Country.Name);
        }

        [Fact]
        public async Task Another_country_is_changed_to_only_when_the_customer_confirms()
        {
            await using var app = new AppTestContext(_fixture, 2);
            await app.Shop("harbour", 4, 4);

            var change = await app.Open<ChangeCountryViewModel>();
            Assert.Equal(new[] { ("United Kingdom", true), ("Ireland", false) }, change.Countries.Select(c => (c.CountryName, c.IsSelected)));
            // The stored country starts out selected. Choosing that same country just goes back,
            // with no dialog.
            change.SelectedCountryChanged.Execute(change.Countries[0]);
            await Until(() => app.Names().Contains("GoBack"));

            // Each pass picks Ireland and answers the dialog by running the command at
            // Args[answer] with Args[answer + 1] as its parameter. The command at 4 confirms and
            // stores country 2, while the one at 7 leaves country 1. Declining comes first, so
            // Ireland is still a different country when it is confirmed.
            foreach (var answer in new[] { 7, 4 })
            {
                app.Calls.Clear();
                change.SelectedCountryChanged.Execute(change.Countries[1]);
                await Until(() => app.Names().Contains("PopupDialog"));
                var dialog = app.Last("PopupDialog");
                Assert.Equal("Change country", dialog.Args[0]);
                ((Command)dialog.Args[answer]).Execute(dialog.Args[answer + 1]);
                await Until(() => app.Names().Contains("GoBack"));
                Assert.Equal(answer == 4 ? 2 : 1, await app.Storage.GetData<byte>(DataName.CountryID));
            }
            // Confirming a new country also clears the stored branch to 0.
            Assert.Equal(0, await app.Storage.GetData<int>(DataName.BranchID));
        }

        [Fact]
        public async Task A_new_display_language_is_stored_and_confirmed_in_that_language()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Service<ILocationService>().FillOnlineOrderingSystemCountry("demo");
            var languages = new List<S_Languages> { new S_Languages { LanguageID = 1, Name = "English" }, new S_Languages { LanguageID = 2, Name = "العربية" } };

            // The list shows a close button. Picking English at this point hides the popup and
            // shows no message.
            var list = await app.OpenList<LanguagesListViewModel, List<S_Languages>>(languages);
            Assert.True(list.ShowCloseButton);
            list.SelectListItem.Execute(new KeyValuePair<int, string>(1, "English"));
            await Until(() => app.Names().Contains("HidePopup"));
            Assert.DoesNotContain("ShowMessage", app.Names());

            // Switching to Arabic and then back to English each stores the new LanguageID and
            // shows the confirmation text in the language just chosen.
            foreach (var (language, message) in new[] { (2, "تم تحديث اللغة"), (1, "Language has been updated") })
            {
                app.Calls.Clear();
                list.SelectListItem.Execute(new KeyValuePair<int, string>(language, list.IdNameList[language]));
                await Until(() => app.Names().Contains("ShowMessage"));
                Assert.Equal(message, app.Last("ShowMessage").Args[0]);
                Assert.Equal(language, await app.Storage.GetData<int>(DataName.LanguageID));
            }
        }

        [Fact]
        public async Task The_location_popup_marks_unavailable_and_current_branches_and_a_pick_changes_the_branch_asking_first_over_a_full_bag()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);
            // Disabling every active time of branch menu 1 is what marks Soho as currently
            // unavailable in the popup. The edit is made under the stub's lock.
            lock (app.Stub)
                app.Stub.MenuActiveTimes.Where(t => t.BranchMenuID == 1).ToList().ForEach(t => t.Disabled = true);

            var popup = await app.Open<LocationListPopupViewModel>();
            Assert.Equal(new Dictionary<int, string> { { 1, "Soho - Currently unavailable" }, { 2, "Camden" }, { 3, "Greenwich- current" } }, popup.IdNameList);
            // Picking unavailable Soho does nothing. Picking Camden then stores branch 2 and hides
            // the popup.
            popup.SelectListItem.Execute(new KeyValuePair<int, string>(1, popup.IdNameList[1]));
            popup.SelectListItem.Execute(new KeyValuePair<int, string>(2, "Camden"));
            await Until(() => app.Names().Contains("HidePopup"));
            Assert.Equal(2, await app.Storage.GetData<int>(DataName.BranchID));

            var bag = app.Service<IBagService>();
            // With an item in the bag, picking Greenwich opens a dialog first, and the branch
            // stays 2 until the dialog's command at Args[4] runs. The branch then becomes 3 and
            // the bag is emptied.
            await bag.AddToBag(7, "Cola", 1.99m, 1, null, "£", "GBP", "1007", null, 3);
            app.Calls.Clear();
            popup.SelectListItem.Execute(new KeyValuePair<int, string>(3, popup.IdNameList[3]));
            await Until(() => app.Names().Contains("PopupDialog"));
            Assert.Equal(2, await app.Storage.GetData<int>(DataName.BranchID));
            ((Command)app.Last("PopupDialog").Args[4]).Execute(null);
            await Until(() => app.Names().Contains("HidePopup"));
            Assert.Equal((3, 0d), (await app.Storage.GetData<int>(DataName.BranchID), await bag.CountBagItems()));
        }

        [Fact]
        public async Task The_branch_dialog_stores_the_branch_it_confirms_and_the_sales_process_returns_after_a_location()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);

            // The dialog carries the branch to store as its confirm parameter. Confirming stores
            // that branch's id and name, navigates to the categories page and hides two popups.
            var dialog = await app.Open<DialogPopupViewModel, DialogPopup>(new DialogPopup { Title = "Order from Camden?", ConfirmCommanParameter = new LocationListPopupUIModel { BranchID = "2", BranchName = "Camden" } });
            dialog.SuccessBtnTappedCommand.Execute(null);
            // Waits for exactly three calls, so both HidePopup calls are recorded before the
            // sequence is compared.
            await Until(() => app.Names().Count == 3);
            Assert.Equal(new[] { "NavigateTo<CategoriesPageViewModel>", "HidePopup", "HidePopup" }, app.Names());
            Assert.Equal((2, "Camden"), (await app.Storage.GetData<int>(DataName.BranchID), await app.Storage.GetData<string>(DataName.BranchName)));

            app.Calls.Clear();
            var locations = app.ViewModel<SelectLocationsViewModel>();
            Assert.True(locations.BackArrowVisible);
            // Locations are filled from the configuration service before ExecuteSetLocation is
            // called directly. Setting branch 1 stores it, hides the popup and goes back.
            locations.Locations = await app.Service<IConfigurationDataService>().LocationListItems(1, 1);
            await locations.ExecuteSetLocation(1);
            Assert.Equal(1, await app.Storage.GetData<int>(DataName.BranchID));
            Assert.Equal(new[] { "HidePopup", "GoBack" }, app.Names());
        }
    }
}
