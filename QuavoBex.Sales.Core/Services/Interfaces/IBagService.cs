/*
 * Declares the shopping-bag contract: the current BagUIModel, two AddToBag overloads, item
 * counting, syncing to local storage and clearing. Settable Action properties report quantity
 * changes, checkout and gift-card checkout success, free products added or removed, and discount
 * or voucher application. Because it extends ICoreService, an implementation also carries the
 * shared navigation, dialog, logging, configuration, local storage and Globals members.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.UIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface IBagService : ICoreService
    {
        BagUIModel Bag { get; set; }
        Action<double> OnQuantityChanged { get; set; }
        Action OnPostBag { get; set; }
        Action<Order> CompleteOrderPayment { get; set; }
        Action SuccessCheckout { get; set; }
        Action SuccessGiftCardCheckout { get; set; }

        /// <summary>
        /// Each product field is passed separately. Only the first nine parameters are required,
        /// and the rest default to false, null or 0; for example, omitting numbersOfFreeProduct
        /// passes 0. The result is a nullable double.
        /// </summary>
        Task<double?> AddToBag(int? productVariantID,
                               string productName,
                               decimal price,
                               int quantity,
                               string productImage,
                               string currencySymbol,
                               string currencyCode,
                               string plu,
                               List<OptionItemUIModel> productOptionItems,
                               int menuCategoryId,
                               bool returnBagCount = false,
                               bool earnedStamps = false,
                               MenuCategoryType? menuCategoryType = null,
                               int selectedSizeProductVariantID = 0,
                               bool isQuantityChange = false,
                               int numbersOfFreeProduct=0);

        /// <summary>
        /// Builds the same operation from a ProductDetailsUIModel, with returnBagCount required
        /// here rather than optional.
        /// </summary>
        Task<double?> AddToBag(ProductDetailsUIModel product, int quantity, List<OptionItemUIModel> options, bool returnBagCount);
        Action<string> RemoveServiceChargeComplete { get; set; }
        Action<string> ApplyScannedDiscountCode { get; set; }
        Action<int> ApplyVoucher { get; set; }
        Task<double?> CountBagItems();
        Task UpdateBagLocalStorage(BagUIModel bag);
        Task ClearBag();
        Action<object> AddToBagComplete { get; set; }
        Action BagHasChanged { get; set; }
        Action OnFreeProductAdded { get; set; }
        Action OnFreeProductRemoved { get; set; }
        /// <summary>
        /// The type is a plain List, so it does not stop the same variant ID from appearing twice.
        /// </summary>
        List<int> FreeProductsVariantsIDs { get; set; }
    }
}
