/*
 * Tests the customer list view model against the shared stub, each test through a new signed-in
 * BackOfficeContext. It covers filters, paging, granting points, the Excel export and the details
 * page. The Filter helper appends a row through AddFilter and sets its fields, and Search then
 * runs the query that fills Customers. The export is read from the saveAsFile call that bUnit's JS
 * interop records: the workbook is decoded from base64 and parsed with MiniExcel.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MiniExcelLibs;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B11 customers: filters, paging, points, the Excel export and details.
    /// </summary>
    public class CustomerTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by every test in the class, so customers registered and points granted here stay
        /// in the stub store.
        /// </summary>
        private readonly StubFixture _fixture;

        public CustomerTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// First names on the current page, in the order shown.
        /// </summary>
        private static List<string> Names(CustomersViewModel customers) => customers.Customers.Items.Select(c => c.FirstName).ToList();

        /// <summary>
        /// Sets both value fields every time, so any value not given is left null. The comparer
        /// defaults to Equals.
        /// </summary>
        private static async Task Filter(CustomersViewModel customers, CampaignFilterType type, CampaignFilterComparitor comparer = CampaignFilterComparitor.Equals, decimal? amount = null, string text = null)
        {
            await customers.AddFilter();
            // AddFilter appends, so the new row is the last one.
            var filter = customers.CampaignFilters.Last();
            (filter.FilterType, filter.FilterComparer, filter.FilterValueDeciaml, filter.FilterValueString) = (type, comparer, amount, text);
        }

        [Fact]
        public async Task Filters_narrow_the_customers_and_pages_step_through_them()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var customers = await backOffice.Open<CustomersViewModel>();
            customers.QueryStringParameters.PageSize = 2;
            await customers.Search();
            Assert.Equal(new[] { "Jane", "John" }, Names(customers));
            // With two per page, the five customers split 2, 2, 1, so page 3 holds only Lucy.
            await customers.OnChangePage(3);
            Assert.Equal(new[] { "Lucy" }, Names(customers));

            await Filter(customers, CampaignFilterType.TotalSpend, CampaignFilterComparitor.GreaterThan, 50);
            await customers.Search();
            Assert.Equal(new[] { "Jane", "Amira" }, Names(customers));
            // Filters combine: spend over 50 together with gender "2" leaves only Amira.
            await Filter(customers, CampaignFilterType.Gender, text: "2");
            await customers.Search();
            Assert.Equal(new[] { "Amira" }, Names(customers));
        }

        [Fact]
        public async Task Paging_and_the_export_keep_to_the_country_and_filters_of_the_search_shown()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            // The super admin belongs to no system, so system 2 is picked before customers are
            // registered in it.
            await backOffice.SignIn(BackOfficeContext.SuperAdminEmail, BackOfficeContext.SuperAdminPassword);
            (await backOffice.Open<SelectSystemViewModel>()).OnSelectSystem(2);
            // Two customers in country 1 and one in country 2, all with the email domain the
            // filter looks for.
            foreach (var (name, country, number) in new[] { ("Aoife", 1, "871000001"), ("Brian", 1, "871000002"), ("Ciara", 2, "871000003") })
            {
                var customer = new Customer { FirstName = name, EmailAddress = $"{name.ToLowerInvariant()}@harbour.example", Password = "Password1!", CountryID = (byte)country, CustomerPhoneNumbers = { new CustomerPhoneNumber { Code = "+353", Number = number } } };
                Assert.True((await backOffice.Service<IConfigurationDataService>().RegisterCustomer(customer)).Item1);
            }
            var customers = await backOffice.Open<CustomersViewModel>();
            customers.OnCountryChange("1");
            customers.QueryStringParameters.PageSize = 1;
            await Filter(customers, CampaignFilterType.Email, text: "@harbour.example");
            await customers.Search();
            // With country 1, the domain filter and one customer per page, the first page shows
            // Aoife.
            Assert.Equal(new[] { "Aoife" }, Names(customers));

            // The country and the filter value are changed without searching again.
            customers.OnCountryChange("2");
            customers.CampaignFilters[0].FilterValueString = "aoife@";
            // Page 2 still follows the last search, country 1 and the domain filter, and so shows
            // Brian.
            await customers.OnChangePage(2);
            Assert.Equal(new[] { "Brian" }, Names(customers));
            // The export likewise holds the searched set: both country 1 customers across all
            // pages, not page 2 alone and not the changed filter.
            await customers.ExportExcel();
            // Loose JS interop records the call, and its second argument is the workbook as
            // base64.
            using var workbook = new MemoryStream(Convert.FromBase64String((string)backOffice.Context.JSInterop.Invocations["saveAsFile"].Single().Arguments[1]));
            Assert.Equal(new[] { "aoife@harbour.example", "brian@harbour.example" }, MiniExcel.Query<ExcelCustomer>(workbook, excelType: ExcelType.XLSX).Select(r => r.EmailAddress));
        }

        [Fact]
        public async Task A_filter_without_value_or_twice_the_same_type_is_not_searched()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var customers = await backOffice.Open<CustomersViewModel>();
            await Filter(customers, CampaignFilterType.AverageSpend);
            await customers.Search();
            // A filter row with no value is reported and not searched.
            Assert.Equal(new[] { "Filter value" }, customers.FilterInvalidFields);

            customers.CampaignFilters[0].FilterValueDeciaml = 10;
            await Filter(customers, CampaignFilterType.AverageSpend, amount: 20);
            await customers.Search();
            // Two rows of the same type are refused too, and Customers stays null because no
            // search in this test has run.
            Assert.Equal(new[] { "It is not allow to duplicate filter type" }, customers.FilterInvalidFields);
            Assert.Null(customers.Customers);
        }

        [Fact]
        public async Task Points_given_to_the_selected_customer_show_on_the_customer()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var customers = await backOffice.Open<CustomersViewModel>();
            await Filter(customers, CampaignFilterType.Email, text: "lucy@");
            await customers.Search();
            await customers.AddPoints();
            // With neither points nor a selection, the message asks for points.
            Assert.Equal(new[] { "Please add points." }, customers.PointsInvalidFields);

            customers.OnCustomerSelect(customers.Customers.Items.Single());
            customers.AddPointsToCustomersDto.Points = 25;
            await customers.AddPoints();
            // The selected customer's row shows the 25 granted points as text.
            Assert.Equal(25m, decimal.Parse(customers.Customers.Items.Single().CurrentLoyalty));

            // Customer 5 is Lucy, the customer chosen above.
            var onePerson = await backOffice.Open<AddCustomerPointsViewModel, int>(5);
            onePerson.AddPointsToCustomersDto.Points = 10;
            await onePerson.Submit();
            Assert.EndsWith("/customer-details/5", backOffice.Service<NavigationManager>().Uri);
            // 25 granted from the list plus 10 here gives 35.
            Assert.Equal(35m, (await backOffice.Open<CustomerDetailsViewModel, int>(5)).PersonalDetails.Points);
        }

        [Fact]
        public async Task The_export_is_a_workbook_of_the_customers_found()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var customers = await backOffice.Open<CustomersViewModel>();
            await Filter(customers, CampaignFilterType.TotalSpend, CampaignFilterComparitor.GreaterThan, 50);
            await customers.Search();

            await customers.ExportExcel();

            // The first argument is the file name, the second the base64 workbook.
            var saved = backOffice.Context.JSInterop.Invocations["saveAsFile"].Single().Arguments;
            Assert.EndsWith(".xlsx", (string)saved[0]);
            using var workbook = new MemoryStream(Convert.FromBase64String((string)saved[1]));
            var rows = MiniExcel.Query<ExcelCustomer>(workbook, excelType: ExcelType.XLSX).ToList();
            Assert.Equal(new[] { "jane@example.com", "amira@example.com" }, rows.Select(r => r.EmailAddress));
            // Total spend comes out as text, here 74.05 for Jane.
            Assert.Equal("74.05", rows[0].TotalSpend);
        }

        [Fact]
        public async Task A_customers_details_show_their_profile_and_cards()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();

            var details = await backOffice.Open<CustomerDetailsViewModel, int>(1);

            Assert.Equal("Jane Doe", details.PersonalDetails.Name);
            // The single saved card shows only its last four digits.
            Assert.Equal("**** **** **** 4242", Assert.Single(details.PersonalDetails.PaymentItems).CardNumber);
        }
    }
}
