/*
 * Models a new contact with consent flags, the units and groups it belongs to, its rules and its
 * purchases with line items, plus a paged list of account units. Property names are lower-case
 * snake_case with no renaming attributes, so a default serializer reads and writes them exactly as
 * written.
 */
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    public class NewAirshipContactDto
    {
        public int account_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string email { get; set; }
        public string mobile_number { get; set; }
        public string source_name { get; set; }
        public bool full_contact_object { get; set; }
        public bool allow_sms { get; set; }
        public bool allow_email { get; set; }
        public List<Unit> units { get; set; }
        /// <summary>
        /// The rules property holds Roles objects, each carrying only a rule_name.
        /// </summary>
        public List<Roles> rules { get; set; }
        public List<Purchase> purchases { get; set; }
    }

    public class Unit
    {
        public long id { get; set; }
        public List<Group> groups { get; set; }
    }

    public class Group
    {
        public string name { get; set; }
    }

    public class Roles
    {
        public string rule_name { get; set; }
    }

    public class Purchase
    {
        public string transaction_reference { get; set; }
        public long unit_id { get; set; }
        /// <summary>
        /// created_at is a plain string, so whoever builds a Purchase chooses its date format.
        /// </summary>
        public string created_at { get; set; }
        public List<Item> items { get; set; }
    }

    public class Item
    {
        public string description { get; set; }
        public string sku { get; set; }
        public int quantity { get; set; }
        public double value { get; set; }
    }

    public class UnitDataItem
    {
        public long id { get; set; }
        public string name { get; set; }
        public bool is_root { get; set; }
    }

    /// <summary>
    /// One page of units, with the current and last page numbers, the item range from and to, the
    /// per-page size, the total count and the neighbouring page URLs.
    /// </summary>
    public class AccountUnits
    {
        public int current_page { get; set; }
        public List<UnitDataItem> data { get; set; }
        public string first_page_url { get; set; }
        public int from { get; set; }
        public int last_page { get; set; }
        public string last_page_url { get; set; }
        public string next_page_url { get; set; }
        public string path { get; set; }
        public int per_page { get; set; }
        public string prev_page_url { get; set; }
        public int to { get; set; }
        public int total { get; set; }
    }
}
