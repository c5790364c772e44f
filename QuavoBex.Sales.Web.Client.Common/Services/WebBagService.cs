/*
 * Adds a product to the shopping bag kept in local storage. The order line can be built from a
 * product details model or from separate values. Each call loads the stored bag, stamps it with
 * the product's currency and the selected provider location ID, adds the line and saves the bag
 * back. Only then, if asked, does it return the bag count; otherwise it returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebBagService : BagService
    {
        public WebBagService(INavService navService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) : base(navService, configurationDataService, localStorageService)
        {

        }

        /// <summary>
        /// Builds the line from the product details. The title comes from the selected size variant
        /// name, and the portion and same-item limits are copied, which the separate-value overload
        /// leaves unset.
        /// </summary>
        public override async Task<double?> AddToBag(ProductDetailsUIModel product, int quantity,List<OptionItemUIModel> options,bool returnBagCount=false)
        {
            var order = new BagOrderItemUIModel()
            {
                ProductCurrencySymbol = product.CurrencySymbol,
                ProductImage = product.ImagesURL?.FirstOrDefault(),
                ProductQuantity = quantity,
                ProductTitle = product.SelectedSizeProductVariantName,
                ProductPrice = product.Price,
                ProductOptions = options,
                ProductVariantID = product.ProductVariantID,
                EarnStamps = product.EarnedStamps,
                Plu = product.PLU,
                MenuCategoryType = product.MenuCategoryType,
                MenuCategoryID = product.MenuCategoryID,
                MaxPortionPerPerson = product.MaxPortionPerPerson,
                MaximumSameItemsPerOrder = product.MaximumSameItemsPerOrder,
                SelectedSizeProductVariantID = product.SelectedSizeProductVariantID,
            };
            
            var bag = await LocalStorageService.GetData<BagUIModel>(DataName.Bag);
            // The bag's currency and provider location are overwritten on every add, so they
            // follow the most recent product and the stored location selection.
            bag.CurrencySymbol = product.CurrencySymbol;
            bag.CurrencyCode = product.CurrencyCode;
            bag.ProviderLocationID = await LocalStorageService.GetData<int>(DataName.SelectedProviderLocationID);
            // Passing false means this overload never flags the add as a quantity change.
            bag.AddItemToOrder(order, false);

            // The bag is saved before counting, so a requested count is taken after the new line
            // is stored.
            await LocalStorageService.SetData(DataName.Bag, bag);
            if (returnBagCount)
            {
                return await CountBagItems();
            }

            return null;
        }

        /// <summary>
        /// Follows the same load, stamp, add, save and count flow from separate values;
        /// menuCategoryType may be null and selectedSizeProductVariantID defaults to 0.
        /// </summary>
        public override async Task<double?> AddToBag(int? productVariantID, string productName, decimal price, int quantity, string productImage, string currencySymbol, string currencyCode, string plu, List<OptionItemUIModel> productOptionItems, int menuCategoryId, bool returnBagCount = false, bool earnedStamps = false, MenuCategoryType? menuCategoryType = null, int selectedSizeProductVariantID = 0, bool isQuantityChange = false, int numbersOfFreeProduct = 0)
        {
            var order = new BagOrderItemUIModel()
            {
                ProductCurrencySymbol = currencySymbol,
                ProductImage = productImage,
                ProductQuantity = quantity,
                ProductTitle = productName,
                ProductPrice = price,
                ProductOptions = productOptionItems,
                ProductVariantID = productVariantID,
                EarnStamps = earnedStamps,
                Plu = plu,
                MenuCategoryType = menuCategoryType,
                MenuCategoryID = menuCategoryId,
                SelectedSizeProductVariantID = selectedSizeProductVariantID,
            };
            
            var bag = await LocalStorageService.GetData<BagUIModel>(DataName.Bag);
            
            bag.CurrencySymbol = currencySymbol;
            bag.CurrencyCode = currencyCode;
            bag.ProviderLocationID = await LocalStorageService.GetData<int>(DataName.SelectedProviderLocationID);
            // Passes the caller's isQuantityChange flag through, unlike the product details
            // overload.
            bag.AddItemToOrder(order, isQuantityChange);

            await LocalStorageService.SetData(DataName.Bag, bag);
            if (returnBagCount)
            {
                return await CountBagItems();
            }

            return null;
        }
    }
}
