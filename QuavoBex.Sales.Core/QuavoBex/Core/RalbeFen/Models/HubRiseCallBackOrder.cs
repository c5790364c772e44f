/*
 * Shapes the callback payload as plain classes whose lower-case property names match the field
 * names under default serialization; prices, amounts and quantities travel as strings, not
 * numbers.
 */
using System;
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    /// <summary>
    /// The order summary sent with an order event, shaped as the hub's order callback.
    /// </summary>
    public class HubRiseCallBackOrder
    {
        public string location_id { get; set; }
        public DateTime created_at { get; set; }
        public string branch_name { get; set; }
        public HubRiseCallBackNewState new_state { get; set; }
    }

    public class HubRiseCallBackItem
    {
        public string product_name { get; set; }
        public string price { get; set; }
        public string quantity { get; set; }
        public string subtotal { get; set; }
        public string productId { get; set; }
        public string sku_ref { get; set; }
        public List<HubRiseCallBackOption> options { get; set; }
        /// <summary>
        /// isLast is a bool flag on the item, not a string like the other fields.
        /// </summary>
        public bool isLast { get; set; }
    }

    public class HubRiseCallBackOption
    {
        public string name { get; set; }
        public string price { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword ref serve as a property name; it still serializes as
        /// ref.
        /// </summary>
        public string @ref { get; set; }
    }

    public class HubRiseCallBackCustomer
    {
        public string id { get; set; }
        public string phone { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string email { get; set; }
        public string birth_date { get; set; }
        public string delivery_notes { get; set; }
        /// <summary>
        /// isshareinfo is nullable, so a customer who never answered can be told apart from one who
        /// said no.
        /// </summary>
        public bool? isshareinfo { get; set; }
    }

    public class HubRiseCallBackPayment
    {
        public string type { get; set; }
        public string amount { get; set; }
    }

    public class HubRiseCallBackLoyaltyOperation
    {
        public string name { get; set; }
        /// <summary>
        /// delta is a string, like the amounts.
        /// </summary>
        public string delta { get; set; }
    }

    public class Charge
    {
        public string name { get; set; }
        public string price { get; set; }
    }
}
