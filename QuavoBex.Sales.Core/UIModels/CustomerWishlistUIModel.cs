/*
 * A wishlist entry built on the product list item, with a map from int keys to sales channel
 * strings and two navigation flags.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
    public class CustomerWishlistUIModel : ProductListItemUIModel
    {
        public Dictionary<int, string> SalesChannelsAvaialbeIn { get; set; }

        public bool NavigateDirectly { get; set; }

        public bool UserMustSelectSalesChannel { get; set; }
    }
}
