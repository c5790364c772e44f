// Stand-in for the product's backend REST API: a branch's menu, its products and their options.
using System.Globalization;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Menus/GetMenuCategories?menuId=&amp;branchId=, Menus/GetProductListGroups?branchId=&amp;salesChannelId=&amp;customerId=
    /// (the products of the branch's menu for the channel, one group per category) and
    /// Menus/GetProductDetails?menuItemId= (one menu item with its option groups), all in Position
    /// order.
    /// </summary>
    public static class MenuEndpoints
    {
        public static void MapMenuEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Menus/GetMenuCategories", (int systemId, int menuId, int branchId, StubStore store) =>
            {
                lock (store)
                {
                    var branchHasMenu = store.BranchMenus.Any(bm => bm.SystemID == systemId && bm.BranchID == branchId && bm.MenuID == menuId && !bm.Disabled);
                    return StubJson.Reply(branchHasMenu ? Categories(store, systemId, menuId) : new List<MenuCategory>());
                }
            });

            system.MapGet("/Menus/GetProductListGroups", (int systemId, int branchId, int salesChannelId, StubStore store) =>
            {
                lock (store)
                {
                    var menuId = BranchEndpoints.MenuID(store, systemId, branchId, salesChannelId, null);
                    var groups = new List<ProductListGroup>();
                    foreach (var category in menuId == null ? new List<MenuCategory>() : Categories(store, systemId, menuId.Value))
                    {
                        var group = new ProductListGroup(store.MenuItems.Where(i => i.MenuCategoryID == category.MenuCategoryID).OrderBy(i => i.Position)
                            .Select(item => ListItem<ProductListItemUIModel>(store, item, category)));
                        if (group.Count > 0)
                            groups.Add(group);
                    }
                    return StubJson.Reply(groups);
                }
            });

            system.MapGet("/Menus/GetProductDetails", (int systemId, int menuItemId, StubStore store) =>
            {
                lock (store)
                {
                    var item = store.MenuItems.FirstOrDefault(i => i.SystemID == systemId && i.MenuItemID == menuItemId);
                    if (item == null)
                        return Results.NotFound();
                    var variant = store.ProductVariants.First(v => v.ProductVariantID == item.ProductVariantID);
                    var currency = store.MenuCurrency(store.MenuCategories.First(c => c.MenuCategoryID == item.MenuCategoryID).MenuID);
                    return StubJson.Reply(new ProductDetailsUIModel
                    {
                        ProductVariantID = variant.ProductVariantID,
                        ProductID = variant.ProductID,
                        PLU = variant.PosProductID?.ToString(),
                        Name = variant.Name,
                        Price = item.Price,
                        Description = store.ProductDescriptions.FirstOrDefault(d => d.ProductID == variant.ProductID)?.Description,
                        ImagesURL = new List<string>(),
                        CurrencySymbol = currency.CurrencySymbol,
                        CurrencyCode = currency.CurrencyCode,
                        MenuCategoryID = item.MenuCategoryID,
                        SelectedSizeProductVariantID = variant.ProductVariantID,
                        SelectedSizeProductVariantName = variant.Name,
                        ProductOptions = store.ProductOptionGroups.Where(g => g.SystemID == systemId && g.ProductID == variant.ProductID).OrderBy(g => g.Position)
                            .Select(g => OptionGroup(store, g, currency.CurrencySymbol)).ToList()
                    });
                }
            });
        }

        private static List<MenuCategory> Categories(StubStore store, int systemId, int menuId)
        {
            return store.MenuCategories.Where(c => c.SystemID == systemId && c.MenuID == menuId).OrderBy(c => c.Position).ToList();
        }

        /// <summary>
        /// A menu item of the category as a product list shows it, priced in the menu's currency.
        /// </summary>
        internal static T ListItem<T>(StubStore store, MenuItem item, MenuCategory category) where T : ProductListItemUIModel, new()
        {
            var variant = store.ProductVariants.First(v => v.ProductVariantID == item.ProductVariantID);
            return new T
            {
                ItemID = item.MenuItemID,
                ProductVariantID = variant.ProductVariantID,
                ProductName = variant.Name,
                ProductPrice = item.Price.ToString("0.00", CultureInfo.InvariantCulture),
                Currency = store.MenuCurrency(category.MenuID).CurrencySymbol,
                Description = store.ProductDescriptions.FirstOrDefault(d => d.ProductID == variant.ProductID)?.Description,
                CategoryName = category.Name,
                CategoryId = category.MenuCategoryID
            };
        }

        /// <summary>
        /// A group with its options, each named after its product variant and carrying the group
        /// its choice opens.
        /// </summary>
        private static ProductOptionsUIModel OptionGroup(StubStore store, ProductOptionGroup group, string currency)
        {
            return new ProductOptionsUIModel
            {
                Title = group.Title,
                Description = group.Description,
                NumberOfChoices = group.NumberOfChoices,
                MaxNumber = group.MaxNumber,
                AllowRepeatedChoices = group.AllowRepeatedChoices,
                ForcedChoice = group.ForcedChoice,
                OptionItems = store.ProductOptions.Where(o => o.OptionGroupID == group.OptionGroupID).OrderBy(o => o.Position).Select(option =>
                {
                    var variant = store.ProductVariants.First(v => v.ProductVariantID == option.ProductVariantID);
                    var childGroup = store.ProductOptionGroups.FirstOrDefault(g => g.OptionGroupID == option.ChildOptionGroupID);
                    return new OptionItemUIModel
                    {
                        OptionID = option.OptionID,
                        ProductVariantID = variant.ProductVariantID,
                        PLU = variant.PosProductID?.ToString(),
                        Name = variant.Name,
                        Price = option.Price,
                        Currency = currency,
                        Position = option.Position,
                        ParentTitle = group.Title,
                        // Set for the options that cost nothing, whose price the site leaves out.
                        ZeroPrice = option.Price == 0,
                        ChildOptionID = childGroup?.OptionGroupID ?? 0,
                        ChildOption = childGroup == null ? null : OptionGroup(store, childGroup, currency)
                    };
                }).ToList()
            };
        }
    }
}
