/*
 * Tests the campaign editor, its list of matched customers, and the push notification view models,
 * each through a new signed-in BackOfficeContext on the class's shared stub. A campaign is built
 * by calling AddFilter or AddMessage to append an empty row and then setting that row's fields.
 * Submit then validates the campaign and saves it only when InvalidFields is empty. Reopened view
 * models show what was stored. Notifications are checked directly in the stub store's records.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B12 campaigns and the customers they match, B13 push notifications.
    /// </summary>
    public class CampaignTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by every test in the class, so campaigns a test leaves behind are seen by the
        /// others.
        /// </summary>
        private readonly StubFixture _fixture;

        public CampaignTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task A_campaign_is_added_with_filters_and_messages_edited_matched_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<CampaignAddEditViewModel, int>(0);
            // Both birthday-related filter types are offered.
            Assert.Contains(CampaignFilterType.Birthday, add.GetCampaignFilterTypes().Keys);
            Assert.Contains(CampaignFilterType.Birthdate, add.GetCampaignFilterTypes().Keys);
            add.OnCountryChange("1");
            // AddFilter appends an empty row, and its fields are then set by index.
            add.AddFilter();
            (add.Campaign.CampaignFilters[0].FilterType, add.Campaign.CampaignFilters[0].FilterComparer, add.Campaign.CampaignFilters[0].FilterValueDeciaml) = (CampaignFilterType.TotalSpend, CampaignFilterComparitor.GreaterThan, 50);
            add.AddMessage();
            (add.Campaign.CampaignMessages[0].Subject, add.Campaign.CampaignMessages[0].Body) = ("Thank you", "A free dessert with your next order.");
            await add.Submit();
            Assert.Empty(add.InvalidFields);
            var id = add.Campaign.CampaignID;
            // Of the seeded customers, only Jane and Amira spent more than 50.
            Assert.Equal(new[] { "Jane", "Amira" }, (await backOffice.Open<CampainCustomersViewModel, int>(id)).Customers.Select(c => c.FirstName));

            var edit = await backOffice.Open<CampaignAddEditViewModel, int>(id);
            edit.AddFilter();
            (edit.Campaign.CampaignFilters[1].FilterType, edit.Campaign.CampaignFilters[1].FilterValueString) = (CampaignFilterType.City, "Brighton");
            await edit.Submit();
            Assert.Equal(new[] { "Amira" }, (await backOffice.Open<CampainCustomersViewModel, int>(id)).Customers.Select(c => c.FirstName));

            var campaigns = await backOffice.Open<CampaignsViewModel>();
            // The seeded campaign comes first, then the new one.
            Assert.Equal(new[] { "We miss you", "Thank you" }, campaigns.Campaigns.Select(c => c.CampaignMessages[0].Subject));
            await campaigns.Delete(id);
            // After the delete, only seeded campaign 1 is left.
            Assert.Equal(new[] { 1 }, campaigns.Campaigns.Select(c => c.CampaignID));
        }

        [Fact]
        public async Task A_campaign_is_not_saved_until_it_has_a_country_filters_messages_and_an_end_after_its_start()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<CampaignAddEditViewModel, int>(0);
            // Collects the InvalidFields text after each Submit.
            var seen = new List<string>();
            // Each step fixes the problem reported just before it runs.
            var steps = new Action[]
            {
                () => add.OnCountryChange("1"),
                () =>
                {
                    add.AddFilter();
                    add.Campaign.CampaignFilters[0].FilterType = CampaignFilterType.Age;
                },
                () => add.Campaign.CampaignFilters[0].FilterValueInt = 30,
                () => add.AddMessage(),
                () => (add.Campaign.CampaignMessages[0].Subject, add.Campaign.CampaignMessages[0].Body, add.Campaign.EndDate) = ("Hello", "Hi there", add.Campaign.StartDate)
            };
            // Submit runs before each of the five steps and once more after the last, giving six
            // entries. Each entry names a single field: Country first, then the missing filter,
            // the Age filter's value, the missing message, the empty subject, and finally the end
            // date.
            foreach (var step in steps)
            {
                await add.Submit();
                seen.Add(string.Join(", ", add.InvalidFields));
                step();
            }
            await add.Submit();
            seen.Add(string.Join(", ", add.InvalidFields));

            Assert.Equal(new[] { "Country", "At least 1 filter", "Age filter value", "At least 1 message", "Message subject", "End Date should be greater than Start Date" }, seen);
            // No submit succeeded, so the id is still 0 and the seeded campaign is the only one.
            Assert.Equal(0, add.Campaign.CampaignID);
            Assert.Single((await backOffice.Open<CampaignsViewModel>()).Campaigns);
        }

        [Fact]
        public async Task Anonymous_customers_are_targeted_only_while_ticked()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<CampaignAddEditViewModel, int>(0);
            add.OnCountryChange("1");
            // With anonymous customers ticked, a filter is not demanded, only a message.
            add.SendToAnonymousCustomers = true;
            await add.Submit();
            Assert.Equal(new[] { "At least 1 message" }, add.InvalidFields);
            add.SendToAnonymousCustomers = false;
            // Once unticked, a filter is needed again, so a Gender filter is added.
            add.AddFilter();
            (add.Campaign.CampaignFilters.Last().FilterType, add.Campaign.CampaignFilters.Last().FilterValueString) = (CampaignFilterType.Gender, "2");
            add.AddMessage();
            (add.Campaign.CampaignMessages[0].Subject, add.Campaign.CampaignMessages[0].Body) = ("Ladies' night", "Cocktails at half price on Thursday.");
            await add.Submit();
            Assert.Empty(add.InvalidFields);
            var id = add.Campaign.CampaignID;
            // Reopening shows only the Gender filter, so nothing marking anonymous customers was
            // stored while the box was unticked.
            Assert.Equal(new[] { CampaignFilterType.Gender }, (await backOffice.Open<CampaignAddEditViewModel, int>(id)).Campaign.CampaignFilters.Select(f => f.FilterType));

            var edit = await backOffice.Open<CampaignAddEditViewModel, int>(id);
            // Ticking the box on edit is stored as an extra SendtoAnonymousCustomers filter, and a
            // reopened form shows the box ticked.
            edit.SendToAnonymousCustomers = true;
            await edit.Submit();
            var again = await backOffice.Open<CampaignAddEditViewModel, int>(id);
            Assert.True(again.SendToAnonymousCustomers);
            // Submitting that reopened form unchanged keeps a single SendtoAnonymousCustomers
            // filter rather than adding a second.
            await again.Submit();
            Assert.Equal(new[] { CampaignFilterType.Gender, CampaignFilterType.SendtoAnonymousCustomers }, (await backOffice.Open<CampaignAddEditViewModel, int>(id)).Campaign.CampaignFilters.Select(f => f.FilterType));
            // Deleted, so the shared store's campaign count stays at the seeded one that other
            // tests assert.
            await (await backOffice.Open<CampaignsViewModel>()).Delete(id);
        }

        [Fact]
        public async Task A_notification_to_the_selected_customers_is_recorded_and_counted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var push = await backOffice.Open<PushNotificationsViewModel>();
            // Five customers in the system and two anonymous devices.
            Assert.Equal(5, push.Customers.Items.Count);
            Assert.Equal(2, push.AnonymousCustomersCount);

            push.NotificationDto.NotificationTitle = "Happy hour";
            push.NotificationDto.NotificationBody = "Two for one until 7pm.";
            await push.Submit();
            // A title and body alone are not enough; at least one customer must be selected.
            Assert.Equal(new[] { "Select at least 1 customer." }, push.InvalidFields);

            push.OnCustomerSelect(push.Customers.Items.Single(c => c.FirstName == "Jane"));
            push.OnCustomerSelect(push.Customers.Items.Single(c => c.FirstName == "Lucy"));
            push.NotificationDto.SendToAnonymousCustomers = true;
            // Two selected customers plus the two anonymous devices make four successful sends.
            await push.Submit();
            Assert.Equal("Success count: 4, Failure count: 0", push.ResponseText);

            var single = await backOffice.Open<SendNotificationViewModel>();
            (single.NotificationDto.CustomerIDs, single.NotificationDto.NotificationTitle, single.NotificationDto.NotificationBody) = (new List<int> { 2 }, "Your table is ready", "Please come to the bar.");
            await single.Submit();

            lock (backOffice.Stub)
            {
                // Jane and Lucy are customers 1 and 5, and each got the happy hour notice once.
                // Each anonymous device got only that notice, and the single send went to customer
                // 2.
                Assert.Equal(new[] { 1, 5 }, backOffice.Stub.Notifications.Where(n => n.Title == "Happy hour").Select(n => n.CustomerID));
                Assert.All(backOffice.Stub.AnonymousDevices, d => Assert.Equal(new[] { "Happy hour" }, d.Notifications));
                Assert.Equal(2, backOffice.Stub.Notifications.Single(n => n.Title == "Your table is ready").CustomerID);
            }
        }
    }
}
