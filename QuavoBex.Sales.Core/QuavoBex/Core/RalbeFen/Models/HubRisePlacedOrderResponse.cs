/*
 * JSON shapes for an order's new state and the deals inside it. Lower-case names match the JSON
 * keys, most money values are held as text, and nested lists carry items, payments, charges,
 * loyalty operations and customer details.
 */
using System;
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    public class HubRiseCallBackNewState
    {
        public string id { get; set; }
        public string location_id { get; set; }
        public string private_ref { get; set; }
        public string status { get; set; }
        public string service_type { get; set; }
        public DateTime? created_at { get; set; }
        public string created_by { get; set; }
        public DateTime? expected_time { get; set; }
        public DateTime? confirmed_time { get; set; }
        public string customer_notes { get; set; }

        public List<string> coupon_codes { get; set; }
        public string total { get; set; }
        public string currencyShortName { get; set; }
        /// <summary>
        /// Members with internal setters are filled by code in this assembly. Newtonsoft.Json sets
        /// only public setters by default, so these stay null when the object is read from JSON,
        /// though they are still written out.
        /// </summary>
        public string subtotal { get; internal set; }

        public string bag_charge { get; internal set; }

        public string service_charge { get; internal set; }
        public string discount { get; internal set; }
        public string loyalty_payment_amount { get; internal set; }
        public string currency_symbol { get; internal set; }
        public string total_discrepancy { get; set; }

        public string payment_discrepancy { get; set; }
        public string tableno { get; set; }

        public decimal? govSubsidyValue { get; set; }
        public List<HubRiseCallBackItem> items { get; set; }
        public List<HubRiseCallBackLoyaltyOperation> loyalty_operations { get; set; }
        public List<Charge> charges { get; set; }
        public List<HubRiseCallBackPayment> payments { get; set; }
        public List<string> discounts { get; set; }
        /// <summary>
        /// Deals are keyed by a string, and each gives a name and a reference.
        /// </summary>
        public Dictionary<string, HubRiseCallBackDeals> deals { get; set; }
        public HubRiseCallBackCustomer customer { get; set; }

        public decimal OrderVatValue { get; set; }

        public decimal earnedPoints { get; set; }

        public decimal usedPoints { get; set; }



        public int sales_order_id { get; set; }
        public string location_address { get; internal set; }
        public string location_phone { get; internal set; }
        public string restaurant { get; internal set; }
    }

    public class HubRiseCallBackDeals
    {
        public string name { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword ref serve as the property name, so the JSON key is
        /// "ref".
        /// </summary>
        public string @ref { get; set; }
    }
}
