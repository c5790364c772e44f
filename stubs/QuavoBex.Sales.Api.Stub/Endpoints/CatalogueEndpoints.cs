// Stand-in for the product's backend REST API: which channels and menu items sell a product, a category's products, best sellers and nutrition.
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// SalesChannels/GetProductSalesChannels?productId=, SalesChannels/GetMenuItemSalesChannels?menuItemId=,
    /// Menus/GetProductMenuItems?productId=&amp;salesChannelId=, Menus/GetProducts?menuCategoryId=&amp;branchId=&amp;salesChannelId=,
    /// Menus/GetBestSellerProducts?branchId=&amp;salesChannelId= and Menus/GetProductNutritionalInformation?productVariantId=.
    /// A channel sells what the menus its branches serve on it hold.
    /// </summary>
    public static class CatalogueEndpoints
    {
        public static void MapCatalogueEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/SalesChannels/GetProductSalesChannels", (int systemId, int productId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Channels(store, systemId, ProductItems(store, systemId, productId).Select(i => MenuOf(store, i)).ToList()));
                }
            });

            system.MapGet("/SalesChannels/GetMenuItemSalesChannels", (int systemId, int menuItemId, StubStore store) =>
            {
                lock (store)
                {
                    var item = store.MenuItems.FirstOrDefault(i => i.SystemID == systemId && i.MenuItemID == menuItemId);
                    return StubJson.Reply(Channels(store, systemId, item == null ? new List<int>() : new List<int> { MenuOf(store, item) }));
                }
            });

            system.MapGet("/Menus/GetProductMenuItems", (int systemId, int productId, int salesChannelId, StubStore store) =>
            {
                lock (store)
                {
                    var served = ServedMenus(store, systemId, salesChannelId);
                    return StubJson.Reply(ProductItems(store, systemId, productId).Where(i => served.Contains(MenuOf(store, i))).ToList());
                }
            });

            system.MapGet("/Menus/GetProducts", (int systemId, int menuCategoryId, int branchId, int salesChannelId, StubStore store) =>
            {
                lock (store)
                {
                    var category = store.MenuCategories.FirstOrDefault(c => c.SystemID == systemId && c.MenuCategoryID == menuCategoryId);
                    var products = category == null || category.MenuID != BranchEndpoints.MenuID(store, systemId, branchId, salesChannelId, null)
                        ? new List<ProductListItemUIModel>()
                        : store.MenuItems.Where(i => i.MenuCategoryID == menuCategoryId).OrderBy(i => i.Position).Select(i => MenuEndpoints.ListItem<ProductListItemUIModel>(store, i, category)).ToList();
                    return StubJson.Reply(products);
                }
            });

            system.MapGet("/Menus/GetBestSellerProducts", (int systemId, int branchId, int salesChannelId, StubStore store) =>
            {
                lock (store)
                {
                    var menuId = BranchEndpoints.MenuID(store, systemId, branchId, salesChannelId, null);
                    var bestSellers = new List<BestSellerProductsUIModel>();
                    foreach (var bestSeller in store.BestSellerProducts.Where(b => b.SystemID == systemId && b.BranchID == branchId))
                    {
                        // Only what the branch's menu for the channel sells is shown.
                        var item = store.MenuItems.FirstOrDefault(i => i.ProductVariantID == bestSeller.ProductVariantID && MenuOf(store, i) == menuId);
                        if (item == null)
                            continue;
                        var variant = store.ProductVariants.First(v => v.ProductVariantID == item.ProductVariantID);
                        var product = MenuEndpoints.ListItem<BestSellerProductsUIModel>(store, item, store.MenuCategories.First(c => c.MenuCategoryID == item.MenuCategoryID));
                        product.MenuCategoryID = item.MenuCategoryID;
                        product.Plu = variant.PosProductID?.ToString();
                        product.HasOptions = store.ProductOptionGroups.Any(g => g.ProductID == variant.ProductID);
                        bestSellers.Add(product);
                    }
                    return StubJson.Reply(bestSellers);
                }
            });

            system.MapGet("/Menus/GetProductNutritionalInformation", (int systemId, int productVariantId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.ProductVariants.FirstOrDefault(v => v.SystemID == systemId && v.ProductVariantID == productVariantId);
                    if (stored == null)
                        return Results.NotFound();
                    var variant = StubJson.Clone(stored);
                    variant.P_ProductVariantNutritionalItems = store.ProductVariantNutritionalItems.Where(n => n.ProductVariantID == productVariantId).ToList();
                    return StubJson.Reply(variant);
                }
            });
        }

        /// <summary>
        /// The menu items of the product's variants.
        /// </summary>
        private static List<MenuItem> ProductItems(StubStore store, int systemId, int productId)
        {
            var variantIds = store.ProductVariants.Where(v => v.SystemID == systemId && v.ProductID == productId).Select(v => v.ProductVariantID).ToList();
            return store.MenuItems.Where(i => i.SystemID == systemId && variantIds.Contains(i.ProductVariantID)).OrderBy(i => i.Position).ToList();
        }

        private static int MenuOf(StubStore store, MenuItem item)
        {
            return store.MenuCategories.First(c => c.MenuCategoryID == item.MenuCategoryID).MenuID;
        }

        /// <summary>
        /// The menus the system's branches serve on the channel.
        /// </summary>
        private static List<int> ServedMenus(StubStore store, int systemId, int salesChannelId)
        {
            return store.BranchMenus.Where(bm => bm.SystemID == systemId && bm.SalesChannelID == salesChannelId && !bm.Disabled).Select(bm => bm.MenuID).ToList();
        }

        /// <summary>
        /// The system's channels on which a branch serves one of the menus, in Position order.
        /// </summary>
        private static List<SalesChannel> Channels(StubStore store, int systemId, List<int> menuIds)
        {
            return store.SalesChannels.Where(c => c.SystemID == systemId && ServedMenus(store, systemId, c.SalesChannelID).Intersect(menuIds).Any()).OrderBy(c => c.Position).ToList();
        }
    }
}
