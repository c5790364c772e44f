// Stand-in for the product's backend REST API: the back office's vouchers with the orders they were used on, gift cards and promotional products.
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Vouchers/GetVoucherListBySystemID, GetVoucherMgmntByID?voucherID= (with its branches and sales
    /// channels), GetVoucherDetails?voucherID= (the orders it was used on), SaveVoucher and
    /// UpdateVoucherScheme (false when refused: a voucher needs a positive value, at most 100
    /// percent, a code no other voucher has, an end after its start, and the system's customer,
    /// branches and sales channels; the customer is emailed or notified when asked) and
    /// DeleteVoucherById?id=; Customers/GetCustomersByNameOrEmail?nameOrEmail=;
    /// GiftCards/GetGiftCards?fromDate=&amp;endDate=&amp;anyDate= and GetGiftCardDetails?giftCardID=;
    /// PromotionalProducts/GetPromotionalProductsBySystemID, GetProductsNameAndVariantID?ProductName=
    /// (the variants whose name has it), GetPromotionalProductByID?promotionalProductID=,
    /// SavePromotionalProducts and EditPromotionalProducts (null when refused: a promotion needs a
    /// type, a variant of the system, an end not before its start, and no other promotion of that
    /// variant at the same time) and DeletePromotionalProducts?promotionalProductID=.
    /// </summary>
    public static class VoucherAdminEndpoints
    {
        public static void MapVoucherAdminEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Vouchers/GetVoucherListBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Vouchers(store, systemId).OrderBy(v => v.VoucherID).ToList());
                }
            });

            system.MapGet("/Vouchers/GetVoucherMgmntByID", (int systemId, int voucherID, StubStore store) =>
            {
                lock (store)
                {
                    var voucher = Vouchers(store, systemId).FirstOrDefault(v => v.VoucherID == voucherID);
                    if (voucher == null)
                        return Results.NotFound();
                    var reply = StubJson.Clone(voucher);
                    reply.VouchersMgmtBranchLinkings ??= new List<VouchersMgmtBranchLinking>();
                    reply.VouchersSalesChannels ??= new List<VouchersSalesChannels>();
                    return StubJson.Reply(new AddEditVoucherDto
                    {
                        VouchersMgmt = reply,
                        BranchesIds = reply.VouchersMgmtBranchLinkings.Select(l => l.BranchID).ToList(),
                        SalesChannels = reply.VouchersSalesChannels.Select(c => c.SalesChannelID).ToList(),
                        CustomerID = voucher.CustomerID ?? 0,
                        EmailAddress = store.FindCustomer(systemId, voucher.CustomerID ?? 0)?.EmailAddress,
                        VoucherType = voucher.CustomerID == null ? VoucherTypeEnum.Percentage : VoucherTypeEnum.Individual
                    });
                }
            });

            system.MapGet("/Vouchers/GetVoucherDetails", (int systemId, int voucherID, StubStore store) =>
            {
                lock (store)
                {
                    if (!store.Vouchers.Any(v => v.SystemID == systemId && v.VoucherID == voucherID))
                        return Results.NotFound();
                    var uses = store.VoucherLogs.Where(l => l.SystemID == systemId && l.VoucherID == voucherID).OrderBy(l => l.UsedOn);
                    return StubJson.Reply(new VoucherDetailsDto { VoucherOrderDetails = uses.Select(l => new VoucherOrderDetailsDto { OrderID = l.UsedOnOrderID, UsedValue = l.VoucherUsedValue }).ToList() });
                }
            });

            system.MapPost("/Vouchers/SaveVoucher", async (int systemId, HttpRequest request, StubStore store) => await SaveVoucher(systemId, request, store, true));
            system.MapPost("/Vouchers/UpdateVoucherScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveVoucher(systemId, request, store, false));

            system.MapDelete("/Vouchers/DeleteVoucherById", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var voucher = Vouchers(store, systemId).FirstOrDefault(v => v.VoucherID == id);
                    if (voucher != null)
                        (voucher.IsDeleted, voucher.VoucherActive, voucher.ModifiedDate) = (true, false, DateTime.Now);
                    return StubJson.Reply(voucher != null);
                }
            });

            system.MapGet("/Customers/GetCustomersByNameOrEmail", (int systemId, string nameOrEmail, StubStore store) =>
            {
                var text = nameOrEmail?.Trim() ?? "";
                lock (store)
                {
                    var customers = store.Customers.Where(c => c.SystemID == systemId && c.IsDeleted != true && ($"{c.FirstName} {c.LastName}".Contains(text, StringComparison.OrdinalIgnoreCase) || c.EmailAddress?.Contains(text, StringComparison.OrdinalIgnoreCase) == true));
                    return StubJson.Reply(customers.OrderBy(c => c.FirstName).Select(c =>
                    {
                        var customer = StubJson.Clone(c);
                        customer.Password = null;
                        return customer;
                    }).ToList());
                }
            });

            MapGiftCardEndpoints(system);
            MapPromotionalProductEndpoints(system);
        }

        private static IEnumerable<VouchersMgmt> Vouchers(StubStore store, int systemId)
        {
            return store.Vouchers.Where(v => v.SystemID == systemId && v.IsDeleted != true);
        }

        private static async Task<IResult> SaveVoucher(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<AddEditVoucherDto>(request);
            var voucher = sent?.VouchersMgmt;
            lock (store)
            {
                var index = store.Vouchers.FindIndex(v => v.SystemID == systemId && v.VoucherID == voucher?.VoucherID && v.IsDeleted != true);
                var customer = voucher?.CustomerID == null ? null : store.FindCustomer(systemId, voucher.CustomerID.Value);
                if (voucher == null || isNew == (index >= 0) || !(voucher.VoucherValue > 0) || voucher.ValidTo < voucher.ValidFrom || string.IsNullOrWhiteSpace(voucher.Vouchercode)
                    || !Enum.TryParse<VoucherValueType>(voucher.VoucherType, out var valueType) || (valueType == VoucherValueType.Percentage && voucher.VoucherValue > 100)
                    || (voucher.CustomerID != null && customer == null)
                    || Vouchers(store, systemId).Any(v => v.VoucherID != voucher.VoucherID && string.Equals(v.Vouchercode, voucher.Vouchercode, StringComparison.OrdinalIgnoreCase))
                    || sent.BranchesIds?.Any(id => !BranchAdminEndpoints.Branches(store, systemId).Any(b => b.BranchID == id)) == true
                    || sent.SalesChannels?.Any(id => !store.SalesChannels.Any(c => c.SystemID == systemId && c.SalesChannelID == id)) == true)
                    return StubJson.Reply(false);
                if (isNew)
                    voucher.VoucherID = StubStore.NextId(store.Vouchers, v => v.VoucherID);
                voucher.SystemID = systemId;
                voucher.GiftCard = null;
                voucher.VouchersMgmtBranchLinkings = (sent.BranchesIds ?? new List<int>()).Select(id => new VouchersMgmtBranchLinking { SystemID = systemId, BranchID = id, VoucherID = voucher.VoucherID }).ToList();
                voucher.VouchersSalesChannels = (sent.SalesChannels ?? new List<int>()).Select(id => new VouchersSalesChannels { SystemID = systemId, SalesChannelID = id, VoucherID = voucher.VoucherID }).ToList();
                if (isNew)
                    store.Vouchers.Add(voucher);
                else
                    store.Vouchers[index] = voucher;
                if (customer != null && sent.SendEmail)
                    store.SendMessage(customer.EmailAddress, "email", "A voucher for you", $"{voucher.VoucherDisplayText}: use the code {voucher.Vouchercode} until {voucher.ValidTo:d MMMM yyyy}.");
                if (customer != null && sent.SendNotification)
                    store.Notify(systemId, customer.CustomerID, "A voucher for you", voucher.VoucherDisplayText);
                return StubJson.Reply(true);
            }
        }

        private static void MapGiftCardEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/GiftCards/GetGiftCards", (int systemId, DateTime? fromDate, DateTime? endDate, bool anyDate, StubStore store) =>
            {
                lock (store)
                {
                    var cards = store.GiftCards.Where(g => g.SystemID == systemId && (anyDate || ((fromDate == null || g.GeneratedOn >= fromDate.Value.Date) && (endDate == null || g.GeneratedOn < endDate.Value.Date.AddDays(1)))));
                    return StubJson.Reply(cards.OrderByDescending(g => g.GeneratedOn).Select(g => new GiftCardListDto
                    {
                        GiftCardID = g.GiftCardID,
                        GiftCardCode = g.GiftCardCode,
                        GiftAmount = g.GiftAmount,
                        CreatedDate = g.GeneratedOn,
                        SenderEmail = g.SenderEmail,
                        RecipientContact = g.RecipientContact,
                        RecipientAddedOn = g.RecipientAddedVoucherat,
                        VoucherID = store.Vouchers.FirstOrDefault(v => v.GiftCardID == g.GiftCardID)?.VoucherID
                    }).ToList());
                }
            });

            system.MapGet("/GiftCards/GetGiftCardDetails", (int systemId, int giftCardID, StubStore store) =>
            {
                lock (store)
                {
                    var card = store.GiftCards.FirstOrDefault(g => g.SystemID == systemId && g.GiftCardID == giftCardID);
                    if (card == null)
                        return Results.NotFound();
                    var reply = StubJson.Clone(card);
                    reply.Vouchers = StubJson.Clone(store.Vouchers.FirstOrDefault(v => v.GiftCardID == giftCardID));
                    return StubJson.Reply(reply);
                }
            });
        }

        private static void MapPromotionalProductEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/PromotionalProducts/GetPromotionalProductsBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.PromotionalProducts.Where(p => p.SystemID == systemId).OrderBy(p => p.StartDate).Select(p => new PromotionalProductsDto
                    {
                        PromotionalProductID = p.PromotionalProductID,
                        PromotionalProductType = p.PromotionalProductType.ToString(),
                        StartDate = p.StartDate,
                        EndDate = p.EndDate,
                        ProductName = store.ProductVariants.FirstOrDefault(v => v.ProductVariantID == p.ProductVariantID)?.Name
                    }).ToList());
                }
            });

            system.MapGet("/PromotionalProducts/GetProductsNameAndVariantID", (int systemId, string productName, StubStore store) =>
            {
                var text = productName?.Trim() ?? "";
                lock (store)
                {
                    return StubJson.Reply(store.ProductVariants.Where(v => v.SystemID == systemId && v.Name.Contains(text, StringComparison.OrdinalIgnoreCase)).OrderBy(v => v.Name)
                        .Select(v => new CustomeTuple<int, string> { Item1 = v.ProductVariantID, Item2 = v.Name }).ToList());
                }
            });

            system.MapGet("/PromotionalProducts/GetPromotionalProductByID", (int systemId, int promotionalProductID, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.PromotionalProducts.FirstOrDefault(p => p.SystemID == systemId && p.PromotionalProductID == promotionalProductID);
                    if (stored == null)
                        return Results.NotFound();
                    var reply = StubJson.Clone(stored);
                    var productId = store.ProductVariants.FirstOrDefault(v => v.ProductVariantID == stored.ProductVariantID)?.ProductID;
                    reply.Product = store.Products.FirstOrDefault(p => p.ProductID == productId);
                    return StubJson.Reply(reply);
                }
            });

            system.MapPost("/PromotionalProducts/SavePromotionalProducts", async (int systemId, HttpRequest request, StubStore store) => await SavePromotionalProduct(systemId, request, store, true));
            system.MapPost("/PromotionalProducts/EditPromotionalProducts", async (int systemId, HttpRequest request, StubStore store) => await SavePromotionalProduct(systemId, request, store, false));

            system.MapDelete("/PromotionalProducts/DeletePromotionalProducts", (int systemId, int promotionalProductID, StubStore store) =>
            {
                lock (store)
                {
                    return store.PromotionalProducts.RemoveAll(p => p.SystemID == systemId && p.PromotionalProductID == promotionalProductID) == 0 ? Results.NotFound() : Results.Ok();
                }
            });
        }

        private static async Task<IResult> SavePromotionalProduct(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<PromotionalProducts>(request);
            lock (store)
            {
                var index = store.PromotionalProducts.FindIndex(p => p.SystemID == systemId && p.PromotionalProductID == sent?.PromotionalProductID);
                var end = sent?.EndDate ?? DateTime.MaxValue;
                if (sent == null || isNew == (index >= 0) || sent.PromotionalProductType == PromotionalProductsType.None || !Enum.IsDefined(sent.PromotionalProductType) || end < sent.StartDate
                    || !store.ProductVariants.Any(v => v.SystemID == systemId && v.ProductVariantID == sent.ProductVariantID)
                    || store.PromotionalProducts.Any(p => p.SystemID == systemId && p.PromotionalProductID != sent.PromotionalProductID && p.ProductVariantID == sent.ProductVariantID && p.StartDate <= end && sent.StartDate <= (p.EndDate ?? DateTime.MaxValue)))
                    return StubJson.Reply(null);
                (sent.SystemID, sent.Product) = (systemId, null);
                if (isNew)
                {
                    sent.PromotionalProductID = StubStore.NextId(store.PromotionalProducts, p => p.PromotionalProductID);
                    store.PromotionalProducts.Add(sent);
                }
                else
                {
                    store.PromotionalProducts[index] = sent;
                }
                return StubJson.Reply(sent);
            }
        }
    }
}
