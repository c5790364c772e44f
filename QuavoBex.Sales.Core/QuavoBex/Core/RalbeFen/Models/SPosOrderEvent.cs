/*
 * Plain data classes for one order event: the event wraps a single SPosOrder together with its
 * location, acknowledgement time, payment records and customer, the order holds its items, and
 * each item holds its modifiers. Nothing here computes or checks a value, so totals, quantities
 * and prices are whatever the sender filled in.
 */
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    /// <summary>
    /// An order as it is sent to the hub for one location. Prices are in minor units.
    /// </summary>
    public class SPosOrderEvent
    {
        public string location_id { get; set; }
        public string acknowledged_at { get; set; }
        public SPosOrder order { get; set; }
        /// <summary>
        /// One order can carry several payment records, each with its own type and amount.
        /// </summary>
        public List<SPosPayment> payment_records { get; set; }
        public OnlineCustomer customer { get; set; }
    }

    public class SPosOrder
    {
        public string order_id { get; set; }
        public string correlation_id { get; set; }
        public string store_id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// asap, pickup_at and acknowledged_at are strings, so they are passed along as text and
        /// not parsed here.
        /// </summary>
        public string asap { get; set; }
        public string currency { get; set; }
        public string OrderJSON { get; set; }
        public string pickup_at { get; set; }
        public string notes { get; set; }
        public List<SPosItem> items { get; set; }
        public bool is_table { get; set; }
        public bool is_collection { get; set; }
        public bool is_paid { get; set; }
        /// <summary>
        /// The total is an int in the same units as unit_price, so 12.50 is 1250; nothing here ties
        /// it to the sum of the items.
        /// </summary>
        public int total { get; set; }
    }

    public class SPosItem
    {
        public int pos_item_id { get; set; }
        public int unit_price { get; set; }
        public int quantity { get; set; }
        public string pos_item_name { get; set; }
        public List<SPosModifier> modifiers { get; set; }
    }

    public class SPosModifier
    {
        public string mod_name { get; set; }
        public int unit_price { get; set; }
        public int pos_item_id { get; set; }
        public int quantity { get; set; }
    }

    public class SPosPayment
    {
        public string type { get; set; }
        public int amount { get; set; }
    }
}
