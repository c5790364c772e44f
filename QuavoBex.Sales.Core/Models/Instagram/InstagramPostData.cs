using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Models.Instagram
{
    /// <summary>
    /// One post of an Instagram account, with the products tagged on it.
    /// </summary>
    public class InstagramPostData
    {
        public string id { get; set; }
        public string media_url { get; set; }
        public string timestamp { get; set; }
        public List<InstagramPostProduct> Products { get; set; }
        public bool IsPostHasProduct { get; set; }
    }
}
