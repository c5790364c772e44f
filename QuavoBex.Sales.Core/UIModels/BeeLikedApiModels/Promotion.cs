/*
 * Promotions wraps a list of Promotion records under a top-level data key. The created_at and
 * updated_at timestamps stay as strings and are not parsed here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace QuavoBex.Sales.Core.UIModels.BeeLikedApiModels
{
    public class Promotion
    {
        public int id { get; set; }
        public string name { get; set; }
        public string status { get; set; }
        public string microsite_url { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }

    public class Promotions
    {
        public List<Promotion> data { get; set; }
    }
}
