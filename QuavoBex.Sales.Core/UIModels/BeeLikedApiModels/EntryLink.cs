/*
 * Serializable data shapes whose property names bind to JSON keys by name. EntryLink carries a
 * promotion id, a uid and a nested CustomerValues block. EntryLinkResult repeats those and adds
 * code, link and created_at fields, with the same block under data.
 */
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace QuavoBex.Sales.Core.UIModels.BeeLikedApiModels
{
    public class CustomerValues
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string telephone { get; set; }
    }

    public class EntryLink
    {
        public int promotion_id { get; set; }
        public string uid { get; set; }
        public string uid_field { get; set; }
        public CustomerValues field_values { get; set; }

        /// <summary>
        /// Creating field_values here lets callers set firstName, lastName and telephone straight
        /// away without a null check.
        /// </summary>
        public EntryLink () {
            field_values = new CustomerValues();
        }
    }

    public class EntryLinkResult
    {
        public string uid { get; set; }
        public string uid_field { get; set; }
        public string code { get; set; }
        public int promotion_id { get; set; }
        public string entry_link { get; set; }
        public string invite_link { get; set; }
        public string created_at { get; set; }
        public CustomerValues data { get; set; }
    }
}
