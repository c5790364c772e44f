// Stand-in for the product's backend REST API: the back office's customer search by campaign filters, its spreadsheet export, points given by hand and saved cards.
using AutoMapper;
using MiniExcelLibs;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Customers/GetCustomersByCampaignFilters?countryID=&amp;PageNumber=&amp;PageSize= (a body of
    /// filters: the page of the country's customers that match them all), ExportCustomerExcel?countryID=
    /// (the same, every page, as an .xlsx), GetCustomersByCountry?countryID=&amp;PageNumber=&amp;PageSize=,
    /// GetAnonymousCustomersCountBySystemID, AddPointsToCustomers and
    /// GetCustomerPaymentMethodsUI?customerId=&amp;countryId=. A customer's spend and visits are
    /// worked out from the orders in their point transactions.
    /// </summary>
    public static class CustomerAdminEndpoints
    {
        public static void MapCustomerAdminEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Customers/GetCustomersByCampaignFilters", async (int systemId, byte countryID, int pageNumber, int pageSize, HttpRequest request, StubStore store, IMapper mapper) =>
            {
                var filters = await StubJson.ReadAsync<List<CampaignFilter>>(request);
                lock (store)
                {
                    return StubJson.Reply(Page(Customers(store, mapper, systemId, countryID, filters), pageNumber, pageSize));
                }
            });

            system.MapPost("/Customers/ExportCustomerExcel", async (int systemId, byte countryID, HttpRequest request, StubStore store, IMapper mapper) =>
            {
                var filters = await StubJson.ReadAsync<List<CampaignFilter>>(request);
                List<ExcelCustomer> rows;
                lock (store)
                {
                    rows = mapper.Map<List<ExcelCustomer>>(Customers(store, mapper, systemId, countryID, filters));
                }
                using var workbook = new MemoryStream();
                MiniExcel.SaveAs(workbook, rows, sheetName: "Customers", excelType: ExcelType.XLSX);
                return StubJson.Reply(workbook.ToArray());
            });

            system.MapGet("/Customers/GetCustomersByCountry", (int systemId, byte countryID, int pageNumber, int pageSize, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Page(Customers(store, mapper, systemId, countryID, null), pageNumber, pageSize));
                }
            });

            system.MapGet("/Customers/GetAnonymousCustomersCountBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.AnonymousDevices.Count(d => d.SystemID == systemId));
                }
            });

            system.MapPost("/Customers/AddPointsToCustomers", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<AddPointsToCustomersDto>(request);
                if (!(sent?.CustomerIDs?.Count > 0) || ((sent.Points ?? 0) == 0 && sent.Stamps == 0))
                    return Refuse("Choose at least one customer and give points or stamps.");
                lock (store)
                {
                    var customers = sent.CustomerIDs.Distinct().Select(id => store.FindCustomer(systemId, id)).ToList();
                    if (customers.Any(c => c == null))
                        return Refuse("No such customer.");
                    foreach (var customer in customers)
                    {
                        store.CustomerPointTransactions.Add(new CustomerPointTransaction
                        {
                            CustomerPointTrasactionID = StubStore.NextId(store.CustomerPointTransactions, t => t.CustomerPointTrasactionID),
                            SystemID = systemId,
                            CustomerID = customer.CustomerID,
                            TrasactionTime = DateTime.Now,
                            Points = sent.Points,
                            Stamps = sent.Stamps,
                            ModifiedByName = "Back office"
                        });
                    }
                    return Results.Ok();
                }
            });

            system.MapGet("/Customers/GetCustomerPaymentMethodsUI", (int systemId, int customerId, byte countryId, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    var cards = store.CustomerPaymentMethods.Where(m => m.SystemID == systemId && m.CustomerID == customerId && m.CountryID == countryId);
                    return StubJson.Reply(mapper.Map<List<PersonalDetailsPaymentItemUIModel>>(cards.ToList()));
                }
            });
        }

        /// <summary>
        /// The country's customers that match every filter, each with its figures, in id order.
        /// </summary>
        internal static List<DefaultCustomerDto> Customers(StubStore store, IMapper mapper, int systemId, byte countryId, List<CampaignFilter> filters)
        {
            var found = new List<DefaultCustomerDto>();
            foreach (var stored in store.Customers.Where(c => c.SystemID == systemId && c.CountryID == countryId && c.IsDeleted != true).OrderBy(c => c.CustomerID))
            {
                var customer = WithFigures(store, stored);
                if (filters?.All(f => Matches(store, customer, f)) != false)
                {
                    var dto = mapper.Map<DefaultCustomerDto>(customer);
                    dto.AllowReceivingMarketingMsgs = customer.IsShareInfo;
                    dto.BranchName = store.Branches.FirstOrDefault(b => b.BranchID == customer.DefaultBranchId)?.Name;
                    found.Add(dto);
                }
            }
            return found;
        }

        private static PagedListWrapper<DefaultCustomerDto> Page(List<DefaultCustomerDto> customers, int pageNumber, int pageSize)
        {
            return new PagedListWrapper<DefaultCustomerDto> { Items = customers.Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize).ToList() };
        }

        /// <summary>
        /// A copy of the customer with its points balance and spent points, and its visits, total
        /// and average spend and last order from the orders of its point transactions.
        /// </summary>
        private static Customer WithFigures(StubStore store, Customer stored)
        {
            var customer = StubJson.Clone(stored);
            var transactions = store.CustomerPointTransactions.Where(t => t.CustomerID == stored.CustomerID).ToList();
            var orders = transactions.Where(t => t.OrderID != null).GroupBy(t => t.OrderID).Select(o => o.Sum(t => t.OrderTransactionAmount ?? 0)).ToList();
            customer.PointsBalance = transactions.Sum(t => t.Points ?? 0);
            customer.PointsSpend = -transactions.Where(t => t.Points < 0).Sum(t => t.Points.Value);
            customer.NumberOfVisits = orders.Count;
            customer.TotalSpend = orders.Sum();
            customer.AverageSpend = orders.Count == 0 ? 0 : Math.Round(orders.Average(), 2);
            customer.LastOrderDate = transactions.Where(t => t.OrderID != null).Max(t => t.TrasactionTime) ?? stored.LastOrderDate;
            customer.CustomerAddresses = store.CustomerAddresses.Where(a => a.CustomerID == stored.CustomerID && a.IsArchived != true)
                .Select(a => new CustomerAddress { AddressID = a.AddressID, IsPrimaryLocation = a.IsPrimaryLocation, Address = store.Addresses.First(ad => ad.AddressID == a.AddressID) }).ToList();
            return customer;
        }

        /// <summary>
        /// True when the customer passes the filter. Numbers and dates are compared with the
        /// filter's comparer; a birthday equals a date of the same day and month.
        /// </summary>
        private static bool Matches(StubStore store, Customer customer, CampaignFilter filter)
        {
            var text = filter.FilterValueString?.Trim() ?? "";
            var addresses = customer.CustomerAddresses.Select(a => a.Address).ToList();
            switch (filter.FilterType)
            {
                case CampaignFilterType.Age:
                    return customer.DateOfBirth != null && Compare(Age(customer.DateOfBirth.Value), filter.FilterValueInt, filter.FilterComparer);
                case CampaignFilterType.Gender:
                    return customer.Gender?.ToString() == text;
                case CampaignFilterType.Email:
                    return customer.EmailAddress?.Contains(text, StringComparison.OrdinalIgnoreCase) == true;
                case CampaignFilterType.Birthday:
                    return customer.DateOfBirth != null && (filter.FilterComparer == CampaignFilterComparitor.Equals
                        ? customer.DateOfBirth.Value.Month == filter.FilterValueDate?.Month && customer.DateOfBirth.Value.Day == filter.FilterValueDate?.Day
                        : Compare(customer.DateOfBirth.Value.Date, filter.FilterValueDate?.Date, filter.FilterComparer));
                case CampaignFilterType.City:
                    return addresses.Any(a => string.Equals(a.TownCity?.Trim(), text, StringComparison.OrdinalIgnoreCase));
                case CampaignFilterType.Location:
                    return addresses.Any(a => (a.Postcode ?? "").Replace(" ", "").StartsWith(text.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
                case CampaignFilterType.LastActive:
                    return customer.LastOrderDate != null && Compare(customer.LastOrderDate.Value.Date, filter.FilterValueDate?.Date, filter.FilterComparer);
                case CampaignFilterType.TotalLoyalityBalance:
                case CampaignFilterType.BonusBalance:
                    return Compare(customer.PointsBalance ?? 0, filter.FilterValueDeciaml, filter.FilterComparer);
                case CampaignFilterType.AverageSpend:
                    return Compare(customer.AverageSpend ?? 0, filter.FilterValueDeciaml, filter.FilterComparer);
                case CampaignFilterType.TotalSpend:
                    return Compare(customer.TotalSpend ?? 0, filter.FilterValueDeciaml, filter.FilterComparer);
                case CampaignFilterType.BonusSchemeMembership:
                    return store.CustomerPointTransactions.Any(t => t.CustomerID == customer.CustomerID) == filter.BooleanFilterValue;
                case CampaignFilterType.Wallet:
                    return store.CustomerPaymentMethods.Any(m => m.CustomerID == customer.CustomerID && string.Equals(m.CardBrand, text, StringComparison.OrdinalIgnoreCase));
                case CampaignFilterType.HasConsented:
                    return (customer.IsShareInfo == true) == filter.BooleanFilterValue;
                case CampaignFilterType.OptedInForCampaigns:
                    return customer.IsShareInfo == true;
                default:
                    // Sending to anonymous customers narrows no one down.
                    return true;
            }
        }

        private static int Age(DateTime dateOfBirth)
        {
            var today = DateTime.Today;
            var age = today.Year - dateOfBirth.Year;
            return dateOfBirth.Date > today.AddYears(-age) ? age - 1 : age;
        }

        /// <summary>
        /// value = limit, value &lt; limit or value &gt; limit; false when there is no limit.
        /// </summary>
        private static bool Compare<T>(T value, T? limit, CampaignFilterComparitor comparer) where T : struct, IComparable<T>
        {
            if (limit == null)
                return false;
            var order = value.CompareTo(limit.Value);
            return comparer == CampaignFilterComparitor.LessThan ? order < 0 : comparer == CampaignFilterComparitor.GreaterThan ? order > 0 : order == 0;
        }
    }
}
