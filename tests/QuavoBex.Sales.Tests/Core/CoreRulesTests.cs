/*
 * Checks core ordering rules without the stub backend: how a bag merges, replaces and removes
 * lines and derives its counts and totals, how an order becomes a bag, how status bytes map to
 * names, and when a half-price schedule applies. Each test builds plain models directly and
 * asserts on their computed properties.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;
using Xunit;

namespace QuavoBex.Sales.Tests.Core
{
    public class CoreRulesTests
    {
        /// <summary>
        /// Builds a bag line whose PLU is the variant number as text; the options array becomes the
        /// line's option list, which is empty when none are passed.
        /// </summary>
        private static BagOrderItemUIModel Line(int variant, decimal price, int quantity, params OptionItemUIModel[] options) => new BagOrderItemUIModel
        {
            ProductVariantID = variant,
            Plu = variant.ToString(),
            ProductPrice = price,
            ProductQuantity = quantity,
            ProductOptions = options.ToList()
        };

        [Fact]
        public void Bag_lines_count_and_totals_follow_adds_quantity_changes_and_tip()
        {
            var bag = new BagUIModel { ServiceCharge = 1m, DeliveryCharge = 2m, VoucherUsedValue = 3m };

            // The first two adds share a variant and have no options, so they merge into one line
            // of quantity 3. The add with an option and the variant-2 add each make a new line.
            bag.AddItemToOrder(Line(1, 5m, 2), false);
            bag.AddItemToOrder(Line(1, 5m, 1), false);
            bag.AddItemToOrder(Line(1, 5m, 1, new OptionItemUIModel { OptionID = 7, Price = 1.5m, Quantity = 1 }), false);
            bag.AddItemToOrder(new BagOrderItemUIModel { ProductVariantID = 2, Plu = "2", ProductPrice = 4m, ProductQuantity = 1, VatAmount = 0.5m }, false);

            Assert.Equal(3, bag.BagOrderItems.Count);
            Assert.Equal(3, bag.BagOrderItems[0].ProductQuantity);
            Assert.Equal(5d, bag.BagItemCount);
            // 15 is 5 × 3, 6.5 is the price 5 plus the 1.5 option, and 4.5 is the variant-2 price
            // 4 plus its VatAmount 0.5.
            Assert.Equal(15m + 6.5m + 4.5m, bag.Subtotal);
            Assert.Equal(0.5m, bag.VatTotal);

            // With false the value is a percentage, so 10% of the 26 subtotal gives 2.6. With true
            // it is a fixed amount, so the tip becomes 2.
            bag.AddTip(false, 10);
            Assert.Equal(2.6m, bag.Tip);
            bag.AddTip(true, 2);
            // The total is the subtotal 26 plus service 1, delivery 2 and the tip 2, less the
            // voucher 3.
            Assert.Equal(26m + 1m + 2m + 2m - 3m, bag.Total);

            // Passing true replaces the matching line's quantity instead of adding to it, and a
            // replacement quantity of 0 removes the line.
            bag.AddItemToOrder(Line(1, 5m, 1), true);
            Assert.Equal(1, bag.BagOrderItems[0].ProductQuantity);
            bag.AddItemToOrder(Line(1, 5m, 0), true);
            Assert.Equal(2, bag.BagOrderItems.Count);
            Assert.True(bag.HasItems);
        }

        [Fact]
        public void Order_converts_to_a_bag_with_its_lines_options_and_charges()
        {
            var burger = new OrderItem { PLU = "10", ProductVariantID = 10, Name = "Burger", Price = 6m, Quantity = 2, OrderItemModifiers = new List<OrderItemModifier>() };
            var cheese = new OrderItem { OrderItemID = 11, PLU = "11", ProductVariantID = 11, Name = "Cheese", Price = 0.5m, Quantity = 2, OrderItemModifiers = new List<OrderItemModifier> { new OrderItemModifier() } };
            burger.OrderItems = new List<OrderItemModifier> { new OrderItemModifier { ItemModifier = cheese } };
            var order = new Order
            {
                OrderID = 42,
                CurrencySymbol = "£",
                ServiceCharge = 1m,
                OrderItems = new List<OrderItem> { burger, cheese }
            };

            // Only the burger becomes a bag line. The cheese, though it is also in the order's
            // items, appears only as the burger's option. The subtotal 13 is (6 + 0.5) × 2, and
            // the total adds the service charge 1.
            var bag = order.ConvertOrderToBagUI();

            Assert.Equal(42, bag.OrderId);
            var line = Assert.Single(bag.BagOrderItems);
            Assert.Equal("Burger", line.ProductTitle);
            var option = Assert.Single(line.ProductOptions);
            Assert.Equal(("Cheese", 1), (option.Name, option.Quantity));
            Assert.Equal(13m, bag.Subtotal);
            Assert.Equal(14m, bag.Total);
        }

        [Fact]
        public void Order_status_names_and_success_codes()
        {
            // A null status reads as waiting, and an unknown byte such as 200 gives an empty
            // string.
            Assert.Equal("Waiting", OrderStatusCodes.GetOrderStatus(null));
            Assert.Equal("In kitchen", OrderStatusCodes.GetOrderStatus((byte)OrderStatusEnum.in_kitchen));
            Assert.Equal(string.Empty, OrderStatusCodes.GetOrderStatus(200));
            Assert.DoesNotContain((byte)OrderStatusEnum.failed, OrderStatusCodes.GetOrderSuccessStatusCode());
            Assert.Contains((byte)OrderStatusEnum.collected, OrderStatusCodes.GetOrderSuccessStatusCode());
        }

        [Fact]
        public void Half_price_applies_in_either_slot_or_when_switched_on()
        {
            // Both slots are hour offsets from one day. 13:00 and 18:30 fall inside a slot, and
            // 16:00 falls between them until HalfPriceNow forces half price.
            var day = new DateTime(2026, 1, 5);
            var schedule = new HalfPriceSchedule
            {
                StartTime1 = day.AddHours(12), EndTime1 = day.AddHours(14),
                StartTime2 = day.AddHours(18), EndTime2 = day.AddHours(19)
            };

            Assert.True(schedule.IsHalfPrice(day.AddHours(13)));
            Assert.True(schedule.IsHalfPrice(day.AddHours(18.5)));
            Assert.False(schedule.IsHalfPrice(day.AddHours(16)));
            schedule.HalfPriceNow = true;
            Assert.True(schedule.IsHalfPrice(day.AddHours(16)));
        }
    }
}
