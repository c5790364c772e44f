/*
 * Exercises the back-office voucher, gift card and promotional product screens through their view
 * models. Saved rows are checked directly in the stub's store, read under a lock on the store.
 * Vouchers are created with AddEditVouchersViewModel, then edited by setting VoucherID on a fresh
 * instance and calling Init. List counts come from a newly opened VouchersViewModel each time. A
 * refused save is detected by a false result or a missing saved flag together with the text left
 * in AlertContent.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B21 vouchers, B22 gift cards, B24 promotional products.
    /// </summary>
    public class VoucherTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public VoucherTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task A_voucher_for_a_customer_found_by_name_is_saved_with_its_code_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var list = await backOffice.Open<VouchersViewModel>();
            // The count before the add, so later list loads can be checked as one more after the
            // save and back to this after the delete.
            var count = list.VouchersMgmtList.Count;
            await list.GetVoucherDetails(2);
            // In the stub data voucher 2 was used on orders 1002 and 1004, and the details list
            // them in that order.
            Assert.Equal(new[] { 1002, 1004 }, list.VoucherDetailsDto.VoucherOrderDetails.Select(d => d.OrderID));

            var add = await backOffice.Open<AddEditVouchersViewModel>();
            // With StorePromotion off and no customer picked yet, the first save below is refused
            // with the customer alert.
            add.StorePromotion = false;
            (add.VouchersMgmt.VoucherValue, add.VouchersMgmt.ValidTo, add.VouchersMgmt.VoucherDisplayText) = (5, DateTime.Now.AddDays(30), "£5 off, thank you");
            await add.SaveVoucher();
            Assert.Equal("please select customer from the list", add.AlertContent);
            await add.GetCustomerByName("doe");
            var jane = Assert.Single(add.CustomerSearchList);
            // The search result carries the customer's email but no password.
            Assert.Equal(("jane@example.com", null), (jane.EmailAddress, jane.Password));
            (add.AddEditVoucherDto.EmailAddress, add.AddEditVoucherDto.BranchesIds, add.AddEditVoucherDto.SalesChannels, add.AddEditVoucherDto.SendEmail) = (jane.EmailAddress, new List<int> { 1 }, new List<int> { 1, 2 }, true);
            await add.SaveVoucher();
            Assert.True(add.isVoucherSavedOrUpdated);
            VouchersMgmt saved;
            lock (backOffice.Stub)
            {
                saved = backOffice.Stub.Vouchers.Single(v => v.Vouchercode == add.VouchersMgmt.Vouchercode);
                // The stored row links customer 1 and is typed as an individual, fixed-amount
                // voucher.
                Assert.Equal((1, "Individual", "FixedAmount"), (saved.CustomerID, saved.Type, saved.VoucherType));
                // The mail to the customer must carry the generated voucher code.
                Assert.Contains(backOffice.Stub.Outbox, m => m.Recipient == "jane@example.com" && m.Body.Contains(saved.Vouchercode));
            }
            Assert.Equal(count + 1, (await backOffice.Open<VouchersViewModel>()).VouchersMgmtList.Count);

            var edit = backOffice.ViewModel<AddEditVouchersViewModel>();
            // Setting VoucherID before Init makes the view model load that voucher for editing
            // instead of starting a new one.
            edit.VoucherID = saved.VoucherID;
            await edit.Init();
            Assert.False(edit.StorePromotion);
            // Only branch 1, saved above, comes back selected.
            Assert.Equal(new[] { "Soho" }, edit.Branches.Where(b => b.IsSelected).Select(b => b.Name));
            await edit.GetCustomerByName("jane");
            (edit.HappyHours, edit.FromTime, edit.ToTime) = (true, DateTime.Today.AddHours(17), DateTime.Today.AddHours(16));
            await edit.SaveVoucher();
            Assert.Equal("Start time cannot be greater than or equal to End time", edit.AlertContent);
            edit.ToTime = DateTime.Today.AddHours(19);
            await edit.SaveVoucher();
            Assert.True(edit.isVoucherSavedOrUpdated);
            lock (backOffice.Stub)
            {
                var stored = backOffice.Stub.Vouchers.Single(v => v.VoucherID == saved.VoucherID);
                // The edit keeps the code and stores the happy-hour start as a time of day, 17
                // hours.
                Assert.Equal((edit.VouchersMgmt.Vouchercode, TimeSpan.FromHours(17)), (stored.Vouchercode, stored.ValidFromTime));
                Assert.Equal(saved.Vouchercode, stored.Vouchercode);
            }

            // Delete reports success and the list drops back to the count taken before the add.
            Assert.True(await edit.DeleteVoucher());
            Assert.Equal(count, (await backOffice.Open<VouchersViewModel>()).VouchersMgmtList.Count);
        }

        [Fact]
        public async Task An_edit_keeps_the_vouchers_code_customer_and_happy_hours_until_they_are_turned_off()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<AddEditVouchersViewModel>();
            add.StorePromotion = false;
            (add.VouchersMgmt.VoucherValue, add.VouchersMgmt.ValidTo) = (3, DateTime.Now.AddDays(7));
            // Fills the customer search list before the save; the email set on the next line is
            // the customer the voucher is saved for.
            await add.GetCustomerByName("amira");
            (add.AddEditVoucherDto.EmailAddress, add.HappyHours, add.FromTime, add.ToTime) = ("amira@example.com", true, DateTime.Today.AddHours(15), DateTime.Today.AddHours(17));
            await add.SaveVoucher();
            Assert.True(add.isVoucherSavedOrUpdated);
            VouchersMgmt saved;
            lock (backOffice.Stub)
                saved = backOffice.Stub.Vouchers.Single(v => v.Vouchercode == add.VouchersMgmt.Vouchercode);

            var edit = backOffice.ViewModel<AddEditVouchersViewModel>();
            edit.VoucherID = saved.VoucherID;
            await edit.Init();
            // Init turns the stored happy-hour times back into today's DateTimes, 15:00 and 17:00.
            Assert.Equal(new DateTime?[] { DateTime.Today.AddHours(15), DateTime.Today.AddHours(17) }, new[] { edit.FromTime, edit.ToTime });
            edit.VouchersMgmt.VoucherValue = 4;
            await edit.SaveVoucher();
            Assert.True(edit.isVoucherSavedOrUpdated);
            lock (backOffice.Stub)
            {
                var stored = backOffice.Stub.Vouchers.Single(v => v.VoucherID == saved.VoucherID);
                // Only the value changed, from 3 to 4; code, creation date, customer 3 and the
                // 15:00 start all survive the edit.
                Assert.Equal((saved.Vouchercode, saved.CreatedDate, 3, 4m, TimeSpan.FromHours(15)), (stored.Vouchercode, stored.CreatedDate, stored.CustomerID.Value, stored.VoucherValue, stored.ValidFromTime.Value));
            }

            // Turning happy hours off must clear both stored times to null on the next save.
            edit.HappyHours = false;
            await edit.SaveVoucher();
            lock (backOffice.Stub)
            {
                var stored = backOffice.Stub.Vouchers.Single(v => v.VoucherID == saved.VoucherID);
                Assert.Equal<(TimeSpan?, TimeSpan?)>((null, null), (stored.ValidFromTime, stored.ValidToTime));
            }
        }

        [Fact]
        public async Task Orders_of_a_voucher_that_fail_to_load_say_so()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var list = await backOffice.Open<VouchersViewModel>();
            await list.GetVoucherDetails(2);
            // After one good load, the base URL points at an unreachable address, so the next
            // details call fails and the view model reports a page error instead of throwing.
            backOffice.Globals.SalesConfigurationApiBaseUrl = StubFixture.Unreachable();
            await list.GetVoucherDetails(1);
            Assert.Equal("Failed to load the page.", list.PageExceptionMessage);
        }

        [Fact]
        public async Task Gift_cards_are_listed_and_one_shows_its_card_and_the_orders_it_paid()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var cards = await backOffice.Open<GiftCardManagementViewModel>();
            // Two cards in a fixed order; the second is opened below by its voucher id and gift
            // card id.
            Assert.Equal(new[] { "GC-8H3D-6T1P", "GC-4F7K-2Q9M" }, cards.GiftCardListDto.Select(c => c.GiftCardCode));
            var card = cards.GiftCardListDto[1];
            await cards.GetGiftCardDetails(card.VoucherID.Value, card.GiftCardID);
            var details = cards.GiftCardDetails;
            Assert.Equal(("Jane Doe", "Amira", 25m, "GC-4F7K-2Q9M"), (details.GiftCard.SenderName, details.GiftCard.RecipientName, details.GiftCard.GiftAmount, details.GiftCard.Vouchers.Vouchercode));
            // The card paid for one order, 998, using 12.40 of its 25.
            Assert.Equal(new[] { (998, 12.40m) }, details.voucherDetails.VoucherOrderDetails.Select(o => (o.OrderID, o.UsedValue)));
        }

        [Fact]
        public async Task A_promotional_product_is_added_for_a_variant_found_by_search_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<PromotionalProductsViewModel>();
            add.SearchDto.ProductName = "on";
            await add.Search();
            // The short search finds nothing, while the full word finds exactly one variant.
            Assert.Empty(add.ProductsNameVariantKVP);
            add.SearchDto.ProductName = "onion";
            await add.Search();
            var rings = Assert.Single(add.ProductsNameVariantKVP);
            var alerts = new List<string>();
            // Each step fills one required field. Before each step the save fails with the alert
            // for the next missing field, so the alerts come in the order type, product, end date.
            var steps = new Action[]
            {
                () => add.PromotionalProducts.PromotionalProductType = PromotionalProductsType.FreeProductOnRegistration,
                () => add.selectedID = rings.Item1,
                () => (add.StartDate, add.PromotionalProducts.EndDate) = (DateTime.Today, DateTime.Today.AddDays(30))
            };
            foreach (var step in steps)
            {
                Assert.False(await add.SaveAsync());
                alerts.Add(add.AlertContent);
                step();
            }
            // With all three fields filled, the save goes through.
            Assert.True(await add.SaveAsync());
            Assert.Equal(new[] { "please select Promotional type", "please search and select product from the list", "please select end date " }, alerts);

            var again = await backOffice.Open<PromotionalProductsViewModel>();
            (again.PromotionalProducts.PromotionalProductType, again.selectedID, again.StartDate, again.PromotionalProducts.EndDate) = (PromotionalProductsType.SpinToWin, rings.Item1, DateTime.Today.AddDays(7), DateTime.Today.AddDays(14));
            // A second promotion for the same variant over a later period is refused while the
            // first one is still active.
            Assert.False(await again.SaveAsync());
            Assert.Equal("Coudlnt save ,Please check if there is active promotional product for this product", again.AlertContent);

            var added = again.PromotionalProductsDto.Single(p => p.ProductName == "Onion Rings");
            // The list shows the promotion type as the enum member's name.
            Assert.Equal(nameof(PromotionalProductsType.FreeProductOnRegistration), added.PromotionalProductType);
            await again.GetPromotionalProductByID(added.PromotionalProductID);
            // Loading by id puts the product name back into the search field and restores its
            // variant as the selection.
            Assert.Equal(("Onion Rings", rings.Item1), (again.SearchDto.ProductName, again.selectedID));
            again.PromotionalProducts.EndDate = DateTime.Today.AddDays(60);
            Assert.True(await again.EditPromotionalProduct());
            Assert.Equal(DateTime.Today.AddDays(60), (await backOffice.Open<PromotionalProductsViewModel>()).PromotionalProductsDto.Single(p => p.PromotionalProductID == added.PromotionalProductID).EndDate);

            Assert.True(await again.DeletePromotionalProduct(added.PromotionalProductID));
            // After the delete only the stub's other promotional product is left.
            Assert.Equal(new[] { "Cola" }, (await backOffice.Open<PromotionalProductsViewModel>()).PromotionalProductsDto.Select(p => p.ProductName));
        }
    }
}
