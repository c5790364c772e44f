/*
 * Maps a sales order to its database table and turns it into three outgoing shapes: a bag view for
 * the customer app, a hub order event with prices in minor units, and a JSON summary with
 * preformatted money strings that travels inside that event. ConvertToRalbeFenOrder drives the
 * main path. It first sets points and Name on the order, then calls
 * ConvertOrderToRalbeFenOrderJSON, which in turn calls ConvertOrderToBagUI, so the summary and the
 * bag see the values set at the start of the call. Every conversion reads the loaded OrderItems
 * graph and the unmapped currency and location properties, so these must be filled on the instance
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.UIModels;
using Newtonsoft.Json;
using QuavoBex.Core.RalbeFen.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    /// <summary>
    /// Each instance is one row of O_Orders. Properties without [NotMapped] are columns, and the
    /// [NotMapped] ones only carry values for the conversions below.
    /// </summary>
    [Table("O_Orders")]
    public class Order : BaseModel
    {
        [Key]
        public int OrderID { get; set; }

        public int CustomerID { get; set; }

        public int SalesChannelID { get; set; }

        public int BranchID { get; set; }

        /// <summary>
        /// Cast to OrderStatusEnum in the JSON summary and sent as the enum's name, so stored
        /// values should match its members.
        /// </summary>
        public byte OrderState { get; set; }
        [Required]
        [StringLength(300)]
        public string Name { get; set; }
        [Required]
        public DateTime CreationTime { get; set; }
        public DateTime? PaymentTime { get; set; }
        /// <summary>
        /// Discount is sent in the summary as an absolute value, so a value stored as negative and
        /// one stored as positive display the same.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal Discount { get; set; }
        [Column(TypeName = "money")]
        public decimal DeliveryCharge { get; set; }
        [Column(TypeName = "money")]
        public decimal ServiceCharge { get; set; }
        [Column(TypeName = "money")]
        public decimal BagCharge { get; set; }
        [Column(TypeName = "money")]
        public decimal VatTotal { get; set; }
        /// <summary>
        /// Feeds both loyalty calculations. The hub event total is Total minus
        /// LoyaltyPointPaymentAmount, while the summary shows the full Total.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal Total { get; set; }

        /// <summary>
        /// Decides which loyalty calculation applies. Zero means points are earned on Total, and a
        /// positive amount means points were spent.
        /// </summary>
        [Column(TypeName = "money")]
        public decimal LoyaltyPointPaymentAmount { get; set; }

        /// <summary>
        /// Hub location id. The event header needs a value here, while the summary falls back to
        /// "0" or an empty string.
        /// </summary>
        public int? ProviderLocationId { get; set; }
        /// <summary>
        /// Drives several outputs: a value makes the event non-ASAP with a pickup time and marks
        /// the summary as collection. Without one, the summary says delivery and uses the current
        /// time as the expected time.
        /// </summary>
        public DateTime? CollectionTime { get; set; }
        public bool? ASAP { get; set; }
        /// <summary>
        /// Only used to pick the matching entry from the customer's saved addresses when the event
        /// is built.
        /// </summary>
        public int? DeliveryAddressID { get; set; }
        public bool? IsExpired { get; set; }
        public bool? IsCheckedIn { get; set; }
        public bool? IsBillRequested { get; set; }
        public bool? IsWaiterRequested { get; set; }
        /// <summary>
        /// Takes part in naming the order and, when not blank, makes the summary's service type
        /// "Table ordering" with a "Table #" label.
        /// </summary>
        public string TableNumber { get; set; }

        public TableOrderStatus? TableOrderStatus { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// An item with an empty OrderItemModifiers collection is a top-level product line, and its
        /// own OrderItems entries point through ItemModifier to the modifier items chosen for it.
        /// Items with a non-empty OrderItemModifiers are reached through that parent link, not
        /// listed as lines.
        /// </summary>
        public virtual List<OrderItem> OrderItems { get; set; }

        public virtual OrderSyncStatus OrderSyncStatus { get; set; }

        public virtual ICollection<OrderPayment> OrderPayments { get; set; }

        public DateTime? OrderStatusDate { get; set; }

        public byte? OrderRejectedBy { get; set; }

        public DateTime? OrderRejectedDate { get; set; }

        public byte? OrderAction { get; set; }

        public DateTime? OrderActionDate { get; set; }

        public PlatformType? PlatformType { get; set; }

        /// <summary>
        /// Filled from the customer inside ConvertToRalbeFenOrder and used for the event's
        /// CustomerID and the customer block.
        /// </summary>
        [NotMapped]
        public int? RalbeFenCustomerID { get; set; }

        [NotMapped]
        public string SalesChannelShortcutText { get; set; }

        [NotMapped]
        public string CurrencySymbol { get; set; }
        [NotMapped]
        public string CurrencyCode { get; set; }

        [NotMapped]
        public string ProductImage { get; set; }

        [NotMapped]
        public FailureType? FailureType { get; set; }

        [NotMapped]
        public string FailureMessage { get; set; }

        [NotMapped]
        public string FailureMessageTitle { get; set; }

        [NotMapped]
        public string UserNoticeMessage { get; set; }

        [NotMapped]
        public string LocationTitle { get; set; }

        [NotMapped]
        public string LocationAddress { get; set; }

        [NotMapped]
        public string LocationPhoneNo { get; set; }

        [NotMapped]
        public string LocationOpeningTimes { get; set; }

        [NotMapped]
        public double LocationLongitude { get; set; }

        [NotMapped]
        public double LocationLatitude { get; set; }

        [NotMapped]
        public AuthorizePaymentResponse AuthorizePaymentResponse { get; set; }

        /// <summary>
        /// Set by ConvertToRalbeFenOrder or by ConvertOrderToBagUI when a rate is given, and
        /// otherwise shown as it stands.
        /// </summary>
        [NotMapped]
        public decimal EarnedPoints { get; set; }

        /// <summary>
        /// Only written by ConvertToRalbeFenOrder from usedPoints.
        /// </summary>
        [NotMapped]
        public decimal UsedPoints { get; set; }

        /// <summary>
        /// Mapped column, unlike the neighbouring hub-related fields, so it persists with the
        /// order.
        /// </summary>
        public long? RalbeFenOrderID { get; set; }
        
        [NotMapped]
        public string DeliveryAddress { get; set; }
        
        [NotMapped]
        public int CountryID { get; set; }

        public string PaymentSessionID { get; set; }


        /// <summary>
        /// Builds the customer-facing bag from the order's header, location and currency fields
        /// plus its top-level items. Total, VatTotal and Discount are not passed in, so the JSON
        /// summary reads bag.VatTotal and bag.Subtotal from the bag object itself.
        /// </summary>
        public BagUIModel ConvertOrderToBagUI(decimal? loyaltyPointsPerCurrencyUnit = null)
        {
            // Points are recalculated only when a rate is given. Without one, the bag shows
            // whatever EarnedPoints already holds, which is how the JSON summary picks up the
            // value set earlier.
            if (loyaltyPointsPerCurrencyUnit != null)
                this.EarnedPoints = earnedPoints(loyaltyPointsPerCurrencyUnit.Value);
            // Currency fields are copied as they stand, so they must already be filled for the bag
            // to show prices correctly.
            var bag = new BagUIModel
            {
                OrderId = OrderID,
                BagOrderItems = new System.Collections.ObjectModel.ObservableCollection<BagOrderItemUIModel>(),
                CustomerID = CustomerID,
                BranchID = BranchID,
                CollectionDeliveryTime = CollectionTime,
                DeliveryCharge = DeliveryCharge,
                Name = Name,
                SalesChannelID = SalesChannelID,
                ServiceCharge = ServiceCharge,
                BagCharge = BagCharge,
                SystemID = SystemID,
                SalesChannelShortText = this.SalesChannelShortcutText,
                OrderDate = CreationTime,
                CurrencySymbol = CurrencySymbol,
                CurrencyCode = CurrencyCode,
                LocationTitle = LocationTitle,
                LocationAddress = LocationAddress,
                LocationOpeningTimes = LocationOpeningTimes,
                LocationPhoneNo = LocationPhoneNo,
                LocationLatitude = LocationLatitude,
                LocationLongitude = LocationLongitude,
                FailureMessage = FailureMessage,
                FailureType = this.FailureType,
                UserNoticeMessage = UserNoticeMessage,
                ProviderLocationID = ProviderLocationId,
                LoyaltyPointPaymentAmount = LoyaltyPointPaymentAmount,
                LoyaltyPointsEarned = this.EarnedPoints,
                TableNumber = TableNumber,
                OrderState = OrderState,
                DeliveryAddress = DeliveryAddress,
                Notes = Notes,
                OrderAction = this.OrderAction
            };

            // OrderItems, and each item's OrderItemModifiers, must be loaded and non-null here, or
            // this throws NullReferenceException. Only items with no OrderItemModifiers become bag
            // lines, and their ItemModifier children become options.
            foreach (var item in this.OrderItems.Where(oi => oi.OrderItemModifiers.Count == 0).ToList())
            {
                // Each bag line starts with no discount and as a non-option product. Its options
                // are filled from the modifier links below.
                var bagOrderItem = new BagOrderItemUIModel
                {
                    IsOption = false,
                    Plu = item.PLU,
                    ProductOptions = new List<OptionItemUIModel>(),
                    ProductPrice = item.Price,
                    ProductQuantity = item.Quantity,
                    ProductTitle = item.Name,
                    ProductVariantID = item.ProductVariantID,
                    VatAmount = item.VatAmount,
                    ProductImage = item.ItemImagePath,
                    ProductCurrencySymbol = this.CurrencySymbol,
                    ProductCurrencyCode = this.CurrencyCode,
                    DiscountType = Enums.DiscountUiEnum.None
                };
                // A line with no modifier collection becomes a bag line with an empty options
                // list.
                if (item.OrderItems != null)
                {
                    foreach (var orderItem in item.OrderItems)
                    {
                        // Links whose ItemModifier is null are skipped, not turned into empty
                        // options.
                        var modifierItem = orderItem.ItemModifier;
                        if (modifierItem != null)
                        {
                            // Quantity is the modifier's stored quantity divided by the line
                            // quantity. A modifier stored as 6 on a line of 3 shows as 2 per unit.
                            // OptionID is the modifier item's own OrderItemID.
                            var option = new OptionItemUIModel
                            {
                                Currency = this.CurrencyCode,
                                IsChecked = true,
                                Name = modifierItem.Name,
                                OptionID = modifierItem.OrderItemID,
                                PLU = modifierItem.PLU,
                                Price = modifierItem.Price,
                                ProductVariantID = modifierItem.ProductVariantID,
                                VatAmount = modifierItem.VatAmount,
                                Quantity = modifierItem.Quantity / item.Quantity
                            };
                            bagOrderItem.ProductOptions.Add(option);
                        }
                    }
                }

                bag.BagOrderItems.Add(bagOrderItem);
            }
           return bag;
        }

        /// <summary>
        /// Builds the hub order event. Besides the returned event, it leaves new EarnedPoints,
        /// UsedPoints and Name on the order. Till and dummy orders get a random order id, and
        /// service and delivery charges become extra items.
        /// </summary>
        public SPosOrderEvent ConvertToRalbeFenOrder(
            SalesChannelType salesChannelType,
            bool isPaid, 
            Customer customer, 
            decimal loyaltyPointsPerCurrencyUnit, 
            decimal loyaltyPointValue,
            bool isCustomerDummyOrder = false, 
            bool isTillOrder = false, 
            int tillOrderID = 0, 
            int serviceChargeEposID = 0,
            int deliveryChargeEposID = 0,
            string tillOrderName = null)
        {
            // The order object itself is changed here. CustomerID is swapped for the hub customer
            // id (0 when the customer or their hub id is null) and restored at the end.
            // EarnedPoints, UsedPoints and Name are overwritten and stay that way after the call.
            int oldCustomerId = this.CustomerID;
            // A null customer leaves RalbeFenCustomerID null, which the next line turns into 0.
            this.RalbeFenCustomerID = customer?.RalbeFenCustomerID;
            this.CustomerID = RalbeFenCustomerID ?? 0;
            // Both point values are computed before the summary is serialized so it receives the
            // same numbers.
            this.EarnedPoints = earnedPoints(loyaltyPointsPerCurrencyUnit);
            this.UsedPoints = usedPoints(loyaltyPointValue);
            if (!string.IsNullOrWhiteSpace(tillOrderName))
                this.Name = tillOrderName;
            else
            {
                // Naming order: an explicit till name wins, then the table number. A blank table
                // number gives the customer's full name, or "Guest", followed by the order id in
                // brackets.
                this.Name = TableNumber;
                if (String.IsNullOrWhiteSpace(Name))
                {
                    // With first name A, last name B and OrderID 42, the name becomes "A B (42)".
                    // With no first name it becomes "Guest (42)".
                    Name = !string.IsNullOrEmpty(customer?.FirstName)
                        ? $"{customer.FirstName} {customer.LastName} ({OrderID})"
                        : $"Guest ({OrderID})";
                }
                else if (!Name.Contains($"({OrderID})"))
                {
                    // A table number "5" becomes "5 (42)". If the name already contains "(42)",
                    // nothing is added, so repeated calls do not stack suffixes.
                    Name += $" ({OrderID})";
                }
            }
            
            // The summary is serialized only after the points and Name are set, so it carries the
            // same values as the event. The branch name is always passed as empty here.
            var orderJsonString = JsonConvert.SerializeObject(ConvertOrderToRalbeFenOrderJSON(customer, EarnedPoints, UsedPoints, ""));

            // ProviderLocationId is read with .Value, so this throws InvalidOperationException
            // when the order has no provider location. The JSON summary below uses
            // GetValueOrDefault instead and gets "0".
            var ralbeFenOrder = new SPosOrderEvent()
            {
                location_id = ProviderLocationId.Value.ToString(),
                order = new SPosOrder
                {
                    order_id = GetHubProviderOrderID(isCustomerDummyOrder, isTillOrder, tillOrderID),
                    correlation_id = 0.ToString(),
                    store_id = BranchID.ToString(),
                    name = isCustomerDummyOrder 
                        ? $"APPCUSTID:{oldCustomerId}" 
                        : Name.Replace("Table ", ""),
                    asap = CollectionTime != null ? "false" : "true",
                    currency = CurrencyCode,
                    items = new List<SPosItem>(),
                    OrderJSON = orderJsonString,
                    is_table = salesChannelType == SalesChannelType.TableOrdering,
                    is_collection = salesChannelType == SalesChannelType.ClickAndCollect,
                    is_paid = isPaid,
                    total = (int)((Total - LoyaltyPointPaymentAmount) * 100),
                    pickup_at =
                        CollectionTime != null
                            ? CollectionTime.Value.Ticks.ToString()
                            : null,
                    notes = this.Notes
                },
                acknowledged_at = "",
                payment_records = new List<SPosPayment>()
            };
            // Put back the order's own customer id once the event header is built. The dummy-order
            // name above still uses the saved oldCustomerId.
            CustomerID = oldCustomerId;
            // Only items whose OrderItemModifiers is empty are sent. Items added by a waiter and
            // items with negative prices are left out, and the rest go in the order they were
            // added. Zero-price items are kept here, but the JSON summary drops them.
            foreach (var orderItem in OrderItems.Where(oi =>
                    oi.OrderItemModifiers.Count == 0 && 
                    (oi.IsByWaiter == null || oi.IsByWaiter.Value == false) &&
                    oi.Price >= 0 &&
                    this.OrderItems.Any(itm => itm.ProductVariantID == oi.ProductVariantID))
                .OrderBy(oi => oi.AddedDate))
            {
                // PLU must convert to an int through Convert.ToInt32, or the call throws.
                // unit_price is the price in minor units truncated by the int cast: 4.99 gives 499
                // and 1.999 gives 199.
                var ralbeFenOrderItem = new SPosItem()
                {
                    pos_item_id = Convert.ToInt32(orderItem.PLU),
                    unit_price = (int)(orderItem.Price * 100),
                    pos_item_name = orderItem.Name,
                    quantity = orderItem.Quantity,
                    modifiers = new List<SPosModifier>()
                };
                // Modifiers are sent in the order they were added. Each one's quantity is the
                // stored value, not the per-unit figure the bag shows.
                if (orderItem.OrderItems?.Count > 0)
                {
                    // Each entry must have a non-null ItemModifier, because both the sort key and
                    // the fields below dereference it.
                    foreach (OrderItemModifier orderItemModifier in orderItem.OrderItems.OrderBy(oi => oi.ItemModifier.AddedDate))
                    {
                        // Price is sent per modifier unit in minor units, truncated the same way
                        // as the item price.
                        SPosModifier ralbeFenModifier = new SPosModifier
                        {
                            mod_name = orderItemModifier.ItemModifier.Name,
                            unit_price = (int)(orderItemModifier.ItemModifier.Price * 100),
                            pos_item_id =
                                 Convert.ToInt32(orderItemModifier.ItemModifier.PLU), 
                            quantity = orderItemModifier.ItemModifier.Quantity
                        };
                        ralbeFenOrderItem.modifiers.Add(ralbeFenModifier);
                }
                }
                // Charge items are appended after all products, so product lines come first in the
                // items list.
                ralbeFenOrder.order.items.Add(ralbeFenOrderItem);
            }
            // Service and delivery charges go to the hub as ordinary one-unit items under the
            // caller-supplied EPOS ids. Charges of zero or less are not sent. Bag charge is never
            // sent as an item in the event.
            if (ServiceCharge > 0)
            {
                // The hub item name here is "ServiceFee", while the summary line reads "Service
                // Fee".
                var serviceChargeItem = new SPosItem
                {
                    pos_item_id = serviceChargeEposID,
                    unit_price = (int)(ServiceCharge * 100),
                    pos_item_name = "ServiceFee",
                    quantity = 1,
                    modifiers = new List<SPosModifier>()
                };
                ralbeFenOrder.order.items.Add(serviceChargeItem);
            }
            // Delivery is sent under the caller's deliveryChargeEposID, with a price of 3.50
            // giving unit_price 350.
            if (DeliveryCharge > 0)
            {
                var deliveryChargeItem = new SPosItem
                {
                    pos_item_id = deliveryChargeEposID,
                    unit_price = (int)(DeliveryCharge * 100),
                    pos_item_name = "DeliveryCharge",
                    quantity = 1,
                    modifiers = new List<SPosModifier>()
                };
                ralbeFenOrder.order.items.Add(deliveryChargeItem);
            }

            // No customer block is attached when customer is null, which also means no address is
            // sent.
            if (customer != null)
            {
                // Blank names fall back to "Guest" and a single space. Telephone joins the first
                // number's code and number, and with no numbers both parts are null and the string
                // concatenation gives "".
                ralbeFenOrder.customer = new OnlineCustomer
                {
                    Customer = new HubRiseCutomer
                    {
                        CustomerID =  RalbeFenCustomerID ?? 0,
                        FirstName = !string.IsNullOrEmpty(customer?.FirstName) ? customer.FirstName : "Guest",
                        LastName = !string.IsNullOrEmpty(customer?.LastName) ? customer.LastName : " ",
                        Password = Encoding.UTF8.GetBytes(""),
                        Telephone = customer?.CustomerPhoneNumbers?.FirstOrDefault()?.Code + customer?.CustomerPhoneNumbers?.FirstOrDefault()?.Number,
                        Username = customer?.EmailAddress,
                        IsShareInfo = customer?.IsShareInfo,
                        DateOfBirth = customer?.DateOfBirth
                    }
                };
                // The address is sent only if the order's DeliveryAddressID matches one of the
                // customer's own saved addresses. It is marked with -1 rather than a stored id.
                if (DeliveryAddressID != null && customer.CustomerAddresses != null)
                {
                    // Addresses are matched only on AddressID, and the first match is used.
                    var addr = customer.CustomerAddresses
                        .Where(ca => ca.AddressID == DeliveryAddressID.Value)
                        .FirstOrDefault();
                    if (addr != null)
                    {
                        // addr.Address is dereferenced without a check, so a saved address must
                        // have its Address loaded.
                        ralbeFenOrder.customer.Address = new HubRiseCutomerAddress
                        {
                            AddressID = -1,
                            AddressLine1 = addr.Address.Line1,
                            AddressLine2 = addr.Address.Line2,
                            AddressName = addr.Name,
                            Postcode = addr.Address.Postcode,
                            TownOrCity = addr.Address.TownCity,
                            IsBillingAddress = addr.IsBilling
                        };
                    }
                }
            }

            // At this point CustomerID has been restored, but EarnedPoints, UsedPoints,
            // RalbeFenCustomerID and Name keep the values set in this call.
            return ralbeFenOrder;
        }

        /// <summary>
        /// Builds the JSON summary sent with the hub event. Monetary fields are preformatted
        /// strings rather than numbers.
        /// </summary>
        public HubRiseCallBackOrder ConvertOrderToRalbeFenOrderJSON(Customer customer,
                                                                   decimal earnedPoints,
                                                                   decimal usedPoints,
                                                                   string branchName = "")
        {
            // GetValueOrDefault gives "0" when there is no provider location, so this header never
            // throws on a missing location.
            var orderJson = new HubRiseCallBackOrder
            {
                location_id = ProviderLocationId.GetValueOrDefault().ToString(),
                created_at = this.CreationTime,
                branch_name = branchName
            };

            // A non-blank table number takes precedence over the collection-or-delivery choice.
            string orderType; 
            // either collection or delivery (If it's for delivery CollectionTime will not have any value
            if (String.IsNullOrWhiteSpace(TableNumber))
                orderType = CollectionTime.HasValue ? "collection" : "delivery";
            else
                orderType = "Table ordering";

            // The bag view is reused here so that subtotal, VAT and the item lines match what the
            // customer app shows.
            var bag = this.ConvertOrderToBagUI();

            // location_id here calls ToString on the nullable itself, which gives "" when empty,
            // unlike the "0" in the header. expected_time falls back to the server's local current
            // time. The discrepancy fields are always zero with the currency code, for example
            // "0.00" followed by the code.
            var hubRiseNewState = new HubRiseCallBackNewState
            {
                private_ref = null,
                service_type = orderType,
                created_at = this.CreationTime,
                created_by = customer?.FirstName,
                expected_time = (CollectionTime.HasValue) ? CollectionTime : DateTime.Now,
                OrderVatValue = bag.VatTotal,
                total = ConvertMoneyValueToString(Total, CurrencyDisplayType.Symbol),
                currencyShortName = this.CurrencyCode,
                total_discrepancy = ConvertMoneyValueToString(0, CurrencyDisplayType.Code),
                payment_discrepancy = ConvertMoneyValueToString(0, CurrencyDisplayType.Code),
                items = new List<HubRiseCallBackItem>(),
                payments = new List<HubRiseCallBackPayment>(),
                deals = new Dictionary<string, HubRiseCallBackDeals>(),
                discounts = new List<string>(),
                loyalty_operations = new List<HubRiseCallBackLoyaltyOperation>(),
                earnedPoints = earnedPoints,
                usedPoints = usedPoints,
                tableno = !string.IsNullOrWhiteSpace(TableNumber) ? "Table #" + TableNumber : "",
                customer = new HubRiseCallBackCustomer(),
                customer_notes = this.Notes,
                location_id = ProviderLocationId.ToString(),
                status = ((OrderStatusEnum)OrderState).ToString(),
                coupon_codes = new List<string>(),
                sales_order_id = this.OrderID,
                location_address = LocationAddress,
                location_phone = LocationPhoneNo,
                restaurant = LocationTitle,
                subtotal = ConvertMoneyValueToString(bag.Subtotal, CurrencyDisplayType.Symbol),
                bag_charge = this.ConvertMoneyValueToString(this.BagCharge, CurrencyDisplayType.Symbol),
                service_charge = this.ConvertMoneyValueToString(this.ServiceCharge, CurrencyDisplayType.Symbol),
                discount = this.ConvertMoneyValueToString(Math.Abs(this.Discount), CurrencyDisplayType.Symbol),
                loyalty_payment_amount = this.ConvertMoneyValueToString(LoyaltyPointPaymentAmount, CurrencyDisplayType.Symbol),
                currency_symbol = this.CurrencySymbol
            };

            if (customer != null)
            {
                // The id uses ToString on the customer's hub id, so a customer without one gets
                // "". birth_date is formatted by the current culture.
                hubRiseNewState.customer = new HubRiseCallBackCustomer
                {
                    id = customer.RalbeFenCustomerID.ToString(),
                    phone = customer.CustomerPhoneNumbers?.FirstOrDefault()?.Code + customer.CustomerPhoneNumbers?.FirstOrDefault()?.Number,
                    first_name = customer.FirstName,
                    last_name = customer.LastName,
                    email =customer.EmailAddress,
                    isshareinfo = customer.IsShareInfo,
                    birth_date = customer.DateOfBirth != null ? customer.DateOfBirth.ToString() : null,
                    delivery_notes = ""
                };
            }



            // Only lines with a price above zero appear in the summary.
            foreach (var orderItem in bag.BagOrderItems.Where(i => i.ProductPrice > 0 && 
                                                                   bag.BagOrderItems.Any(itm => itm.ProductVariantID == i.ProductVariantID)))
            {
                // The line subtotal is price times quantity, so 2.50 × 3 gives "7.50". Option
                // prices are also multiplied by the line quantity, so a 0.50 option on that line
                // shows "1.50". sku_ref carries the PLU as a string.
                hubRiseNewState.items.Add(new HubRiseCallBackItem
                {
                    product_name = orderItem.ProductTitle,
                    price = this.ConvertMoneyValueToString(orderItem.ProductPrice,
                        CurrencyDisplayType.Symbol),
                    quantity = orderItem.ProductQuantity.ToString(),
                    subtotal = this.ConvertMoneyValueToString(orderItem.ProductPrice * orderItem.ProductQuantity,
                        CurrencyDisplayType.Symbol),
                    options = orderItem.ProductOptions.Select(x => new HubRiseCallBackOption
                    {
                        name = x.Name,
                        price = this.ConvertMoneyValueToString(
                            x.Price * orderItem.ProductQuantity,
                            CurrencyDisplayType.Symbol),
                        @ref = x.PLU
                    }).ToList(),
                    productId = orderItem.ProductVariantID.ToString(),
                    isLast = false,
                    sku_ref = orderItem.Plu
                });
            }

            // Charges are added after the products and only when above zero. Unlike the hub event,
            // the bag charge is included here.
            if (this.ServiceCharge > 0)
            {
                // Charge lines carry no productId and no options, which separates them from
                // product lines.
                hubRiseNewState.items.Add(new HubRiseCallBackItem
                {
                    product_name = "Service Fee",
                    price = this.ConvertMoneyValueToString(ServiceCharge, CurrencyDisplayType.Symbol),
                    quantity = "1",
                    subtotal = this.ConvertMoneyValueToString(ServiceCharge, CurrencyDisplayType.Symbol),
                    options = new List<HubRiseCallBackOption>(),
                    productId = null,
                    isLast = false
                });
            }

            // Loyalty payment is listed as a positive-priced line. Readers of the summary have to
            // treat it as a deduction.
            if (this.LoyaltyPointPaymentAmount > 0)
            {
                hubRiseNewState.items.Add(new HubRiseCallBackItem
                {
                    product_name = "LoyaltyPoint",
                    price = this.ConvertMoneyValueToString(LoyaltyPointPaymentAmount, CurrencyDisplayType.Symbol),
                    quantity = "1",
                    subtotal = this.ConvertMoneyValueToString(LoyaltyPointPaymentAmount, CurrencyDisplayType.Symbol),
                    options = new List<HubRiseCallBackOption>(),
                    productId = null,
                    isLast = false
                });
            }

            // Listed after the loyalty line, so the summary order is products, service fee,
            // loyalty, delivery, bag.
            if (this.DeliveryCharge > 0)
            {
                hubRiseNewState.items.Add(new HubRiseCallBackItem
                {
                    product_name = "Delivery Charge",
                    price = this.ConvertMoneyValueToString(DeliveryCharge, CurrencyDisplayType.Symbol),
                    quantity = "1",
                    subtotal = this.ConvertMoneyValueToString(DeliveryCharge, CurrencyDisplayType.Symbol),
                    options = new List<HubRiseCallBackOption>(),
                    productId = null,
                    isLast = false
                });
            }
            
            // A zero or negative bag charge leaves no line, though the bag_charge field above
            // still shows it formatted.
            if (this.BagCharge > 0)
            {
                hubRiseNewState.items.Add(new HubRiseCallBackItem
                {
                    product_name = "Bag Charge",
                    price = this.ConvertMoneyValueToString(BagCharge, CurrencyDisplayType.Symbol),
                    quantity = "1",
                    subtotal = this.ConvertMoneyValueToString(BagCharge, CurrencyDisplayType.Symbol),
                    options = new List<HubRiseCallBackOption>(),
                    productId = null,
                    isLast = false
                });
            }
            
            // The summary only exists inside the returned wrapper, with its header fields set
            // above.
            orderJson.new_state = hubRiseNewState;
            return orderJson;

        }



        /// <summary>
        /// Dummy and till orders get a fresh random 9-character prefix on each call, joined to the
        /// till order id with a dash. All other orders use the stored OrderID.
        /// </summary>
        public string GetHubProviderOrderID(bool isCustomerDummyOrder, bool isTableStateOrder, int tillOrderID)
        {
            // isTableStateOrder receives the caller's isTillOrder flag, so till orders take this
            // branch. For till order 12 the id looks like nine random characters followed by
            // "-12", and it changes on every call.
            if (isCustomerDummyOrder || isTableStateOrder)
            {
                return randomAlphaNumericIdForRalbeFenPupose() + "-" + tillOrderID;
            }
            
            // Regular orders reuse the database id, so the hub id matches the stored order.
            return OrderID.ToString();
        }
        
        /// <summary>
        /// Picks the items whose OrderItemModifiers link points at orderItemId and turns each one
        /// into an option with its own id as the reference, its name and its formatted unit price.
        /// </summary>
        private List<HubRiseCallBackOption> GetOption(int orderItemId) =>
            OrderItems.Where(c => c.OrderItemModifiers.Any(o => o.OrderItemID == orderItemId)).ToList().Select(
                modifierItem => new HubRiseCallBackOption
                {
                    @ref = modifierItem.OrderItemID.ToString(),
                    name = modifierItem.Name,
                    price = this.ConvertMoneyValueToString(modifierItem.Price, CurrencyDisplayType.Symbol)
                }).ToList();
        /// <summary>
        /// Points are earned only when no part of the order was paid with points. A Total of 20.00
        /// at 10 points per unit gives 200.
        /// </summary>
        public decimal earnedPoints(decimal loyaltyPointsPerCurrencyUnit)
        {
            decimal earnedPoint = 0;

            try
            {
                // Any non-zero loyalty payment, including a negative one, leaves earned points at
                // 0.
                if (this.LoyaltyPointPaymentAmount == 0)
                {
                    earnedPoint = this.Total * loyaltyPointsPerCurrencyUnit;
                }
            }
            catch (Exception)
            {
                // The catch rethrows the original exception unchanged, so callers see the same
                // error as without the try.
                throw;
            }

            return earnedPoint;
        }
        /// <summary>
        /// Points used are the loyalty-paid amount divided by the value of one point: 5.00 at 0.05
        /// per point gives 100. A point value of 0 with a positive amount throws
        /// DivideByZeroException.
        /// </summary>
        public decimal usedPoints(decimal loyaltyPointValue)
        {
            decimal usedPoint = 0;

            try
            {
                // A zero or negative loyalty payment returns 0 without dividing, so a zero point
                // value is harmless in that case.
                if (this.LoyaltyPointPaymentAmount > 0)
                {
                    usedPoint = this.LoyaltyPointPaymentAmount / loyaltyPointValue;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return usedPoint;
        }

        /// <summary>
        /// Picks whether money strings end in CurrencySymbol or CurrencyCode.
        /// </summary>
        private enum CurrencyDisplayType
        {
            Symbol,
            Code
        }

        /// <summary>
        /// Rounds to two places and then adds the symbol or code after a space: 3.456 becomes
        /// "3.46" followed by the symbol. The decimal separator follows the current culture.
        /// </summary>
        private string ConvertMoneyValueToString(decimal moneyValue, CurrencyDisplayType currencyDisplayType = CurrencyDisplayType.Symbol)
        {
            // The "0.00" format rounds midpoints away from zero, so 2.345 gives "2.35" and -1.5
            // gives "-1.50".
            string moneyStringValue = moneyValue.ToString("0.00");

            if (currencyDisplayType == CurrencyDisplayType.Symbol)
            {
                // When CurrencySymbol is null the result keeps a trailing space, for example "3.46
                // ".
                moneyStringValue = moneyStringValue + " " + this.CurrencySymbol;
            }
            else if(currencyDisplayType == CurrencyDisplayType.Code)
            {
                moneyStringValue = moneyStringValue + " " + this.CurrencyCode;
            }

            return moneyStringValue;
        }

        /// <summary>
        /// Nine characters, each drawn from the 62 letters and digits in the set.
        /// </summary>
        private string randomAlphaNumericIdForRalbeFenPupose()
        {
            // Builds the prefix one random index at a time into the 62-character set, so there are
            // 62 to the power of 9 possible values.
            var orderIDStr = "";
                    string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                    var _random = new Random();
                    
                    for (int i = 0; i <9; i++)
                    {
                        orderIDStr += _chars[_random.Next(0, _chars.Length)];
                    }
                    

            return orderIDStr;
        }
        
        /// <summary>
        /// Produces the same nine-character form as the instance method above but needs no order
        /// instance.
        /// </summary>
        private static string randomIdForRalbeFenPupose()
        {
            var orderIDStr = "";
            string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var _random = new Random();
                    
            for (int i = 0; i <9; i++)
            {
                orderIDStr += _chars[_random.Next(0, _chars.Length)];
            }
                    
            return orderIDStr;
        }
    }
}
