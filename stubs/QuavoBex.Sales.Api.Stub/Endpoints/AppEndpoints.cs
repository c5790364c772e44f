// Stand-in for the product's backend REST API: the customer app's own calls (countries to change to, service-charge codes, Instagram posts, wishlist).
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Countries/GetSystemsCountriesForChangeCountry, Orders/CheckServiceChargeDiscount?branchId=&amp;code=,
    /// Instagram/InstamPostProductsUI (the system's posts with their product tags) and POST
    /// Customers/SetCustomerFavourite?productVariantId=&amp;customerId=&amp;addedToWishlist=.
    /// </summary>
    public static class AppEndpoints
    {
        public static void MapAppEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Countries/GetSystemsCountriesForChangeCountry", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var countries = store.SystemsCountries.Where(sc => sc.SystemID == systemId).OrderBy(sc => sc.CountryID)
                        .Select(sc => store.Countries.First(c => c.CountryID == sc.CountryID))
                        .Select(c => new SystemCountryUIModel
                        {
                            CountryID = c.CountryID,
                            CountryName = c.Name,
                            Currency = store.CountryCurrency(c.CountryID)
                        }).ToList();
                    return StubJson.Reply(countries);
                }
            });

            system.MapGet("/Orders/CheckServiceChargeDiscount", (int systemId, int branchId, string code, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.ServiceChargeDiscountCodes.Any(c => c.SystemID == systemId && c.BranchID == branchId && string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase)));
                }
            });

            system.MapGet("/Instagram/InstamPostProductsUI", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var posts = store.InstagramPosts.Where(p => p.SystemID == systemId)
                        .Select(post => new InstagramItemUIModel
                        {
                            ImageUrl = post.ImageUrl,
                            BtnsList = store.InstagramPostProducts.Where(t => t.InstagramPostID == post.InstagramPostID)
                                .Select(t => new InstagramPlusBtnCtrlUIModel { relativeX = t.X, relativeY = t.Y, Text = t.Text, ProductID = t.ProductID }).ToList()
                        })
                        .Where(post => post.BtnsList.Count > 0).ToList();
                    return StubJson.Reply(posts);
                }
            });

            system.MapPost("/Customers/SetCustomerFavourite", (int systemId, int productVariantId, int customerId, bool addedToWishlist, StubStore store) =>
            {
                lock (store)
                {
                    if (store.FindCustomer(systemId, customerId) == null || !store.ProductVariants.Any(v => v.SystemID == systemId && v.ProductVariantID == productVariantId))
                        return StubJson.Reply(false);
                    store.CustomerWishlists.RemoveAll(w => w.CustomerID == customerId && w.ProductVariantID == productVariantId);
                    if (addedToWishlist)
                    {
                        store.CustomerWishlists.Add(new CustomerWishlist
                        {
                            CustomerWishlistID = StubStore.NextId(store.CustomerWishlists, w => w.CustomerWishlistID),
                            SystemID = systemId,
                            CustomerID = customerId,
                            ProductVariantID = productVariantId
                        });
                    }
                    return StubJson.Reply(true);
                }
            });
        }
    }
}
