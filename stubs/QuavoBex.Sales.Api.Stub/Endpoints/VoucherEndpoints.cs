// Stand-in for the product's backend REST API: the vouchers a customer may use.
using System.Globalization;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Vouchers/GetCustomerVouchers?customerId= lists the active vouchers valid now that are the
    /// system's for everyone or given to that customer, each with its text worked out from its
    /// value, e.g. "10% off your order" or "£5.00 off orders over £20.00".
    /// </summary>
    public static class VoucherEndpoints
    {
        public static void MapVoucherEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Vouchers/GetCustomerVouchers", (int systemId, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    // Amounts are in the currency of the customer's country, or else of the system's.
                    var customer = store.FindCustomer(systemId, customerId);
                    var systemCountry = store.SystemCountry(systemId, customer?.CountryID) ?? store.SystemCountry(systemId);
                    var symbol = store.CountryCurrency(systemCountry?.CountryID)?.CurrencySymbol ?? "";
                    var now = DateTime.Now;
                    var vouchers = store.Vouchers
                        .Where(v => v.SystemID == systemId && v.VoucherActive && v.IsDeleted != true && (v.CustomerID == null || v.CustomerID == customerId))
                        .Where(v => v.ValidFrom <= now && now <= v.ValidTo)
                        .Select(v => ListItem(v, symbol))
                        .ToList();
                    return StubJson.Reply(vouchers);
                }
            });
        }

        private static VoucherListUIModel ListItem(VouchersMgmt voucher, string symbol)
        {
            var isPercentage = voucher.VoucherType == nameof(VoucherValueType.Percentage);
            var value = isPercentage ? $"{voucher.VoucherValue.ToString("0.##", CultureInfo.InvariantCulture)}%" : Money(voucher.VoucherValue, symbol);
            return new VoucherListUIModel
            {
                VoucherID = voucher.VoucherID,
                SystemID = voucher.SystemID,
                CustomerID = voucher.CustomerID,
                Vouchercode = voucher.Vouchercode,
                VoucherDisplayText = voucher.MinimumOrderValue > 0 ? $"{value} off orders over {Money(voucher.MinimumOrderValue, symbol)}" : $"{value} off your order",
                VoucherDescription = voucher.VoucherDescription,
                Type = voucher.Type,
                UsageType = voucher.UsageType,
                VoucherType = voucher.VoucherType,
                VoucherValue = voucher.VoucherValue,
                MinimumOrderValue = voucher.MinimumOrderValue,
                ValidTo = voucher.ValidTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                VoucherTypeSymbol = isPercentage ? "%" : symbol,
                IsPercentageValue = isPercentage,
                IsFixedValue = voucher.VoucherType == nameof(VoucherValueType.FixedAmount),
                OnFirstOrder = voucher.OnFirstOrder == true
            };
        }

        private static string Money(decimal amount, string symbol)
        {
            return symbol + amount.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
