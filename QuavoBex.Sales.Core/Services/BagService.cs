/*
 * Keeps the customer's order bag in local storage and updates it as items are added, counted,
 * validated or cleared. Adding builds an order item, loads the stored bag, stamps it with
 * currency, branch location and system, merges the item through the bag model and writes the bag
 * back. Counting, updating and validating each work on the stored copy rather than the in-memory
 * Bag property. Clearing removes the stored bag and then fires the quantity and bag-changed
 * callbacks so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// The DialogService, LoggingApiService and Globals members required by the interfaces return
    /// null here, so callers cannot use them through this service.
    /// </summary>
    public class BagService : IBagService, ICoreService

    {
        private INavService _navService;
        private IConfigurationDataService _configurationDataService;
        private ILocalStorageService _localStorageService;


        public INavService NavService => _navService;
        public IDialogService DialogService => null;
        public ILoggingApiService LoggingApiService => null;
        public IConfigurationDataService ConfigurationDataService => _configurationDataService;
        public ILocalStorageService LocalStorageService => _localStorageService;
        public Globals Globals => null;
        public Action<double> OnQuantityChanged { get; set; }
        public Action OnPostBag { get; set; }
        public Action<Order> CompleteOrderPayment { get; set; }
        public Action SuccessCheckout { get; set; }
        public Action<string> RemoveServiceChargeComplete { get; set; }
        public Action<string> ApplyScannedDiscountCode { get; set; }
        public Action<object> AddToBagComplete { get; set; }
        /// <summary>
        /// Reads and writes a static field, so every BagService instance shares one in-memory bag;
        /// the methods below do not touch it and work only on the copy in local storage.
        /// </summary>
        public BagUIModel Bag
        {
            get
            {
                return _Bag;
            }
            set
            {
                _Bag = value;
            }
        }
        private static BagUIModel _Bag { get; set; }
        public Action BagHasChanged { get; set; }
        public Action<int> ApplyVoucher { get; set; }
        public Action SuccessGiftCardCheckout { get; set; }
        public Action OnFreeProductAdded { get; set; }
        public Action OnFreeProductRemoved { get; set; }
        public List<int> FreeProductsVariantsIDs { get; set; }

        public BagService(INavService navService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
        {
            _navService = navService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
        }

        /// <summary>
        /// Both public overloads pass their arguments straight to Add; they are virtual so a
        /// subclass can change how items enter the bag.
        /// </summary>
        public virtual async Task<double?> AddToBag(int? productVariantID, string productName, decimal price, int quantity, string productImage, string currencySymbol, string currencyCode, string plu, List<OptionItemUIModel> productOptionItems, int menuCategoryId, bool returnBagCount = false, bool earnedStamps = false, MenuCategoryType? menuCategoryType = null, int selectedSizeProductVariantID = 0, bool isQuantityChange = false, int numbersOfFreeProduct = 0)
        {
            return await Add(productVariantID, productName, price, quantity, productImage, currencySymbol, currencyCode, plu, productOptionItems, menuCategoryId, returnBagCount, earnedStamps, menuCategoryType, selectedSizeProductVariantID, isQuantityChange, numbersOfFreeProduct);
        }

        /// <summary>
        /// Uses the product's first image URL, or null when ImagesURL is null or empty.
        /// isQuantityChange and the free-product count keep their defaults of false and 0.
        /// </summary>
        public virtual async Task<double?> AddToBag(ProductDetailsUIModel product, int quantity, List<OptionItemUIModel> options, bool returnBagCount = false)
        {
            return await Add(product.ProductVariantID, product.Name, product.Price, quantity, product.ImagesURL?.FirstOrDefault(), product.CurrencySymbol, product.CurrencyCode, product.PLU, options, product.MenuCategoryID, returnBagCount, product.EarnedStamps, product.MenuCategoryType, product.SelectedSizeProductVariantID);
        }

        private async Task<double?> Add(int? productVariantID, string productName, decimal price, int quantity, string productImage, string currencySymbol, string currencyCode, string plu, List<OptionItemUIModel> productOptionItems, int menuCategoryId, bool returnBagCount = false, bool earnedStamps = false, MenuCategoryType? menuCategoryType = null, int selectedSizeProductVariantID = 0, bool isQuantityChange = false, int numbersOfFreeProduct = 0)
        {
            // Each new item starts with no discount, whatever discount its product may carry.
            var orderItem = new BagOrderItemUIModel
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
                DiscountType = DiscountUiEnum.None,
                NumberOfFreeProducts = numbersOfFreeProduct
            };

            var bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);
            // Only an empty bag gets a fresh order date and the OrderId -1; a bag that already has
            // items keeps its date and order id.
            if (!bag.HasItems)
            {
                bag.OrderDate = DateTime.Now;
                bag.OrderId = -1;
            }

            // Currency is overwritten on every add, so the bag takes the currency of the most
            // recently added item.
            bag.CurrencySymbol = currencySymbol;
            bag.CurrencyCode = currencyCode;

            // Branch location and system are read from storage on every add, so a changed branch
            // is picked up by the next item added.
            var branch = await _localStorageService.GetData<LocationListItemUIModel>(DataName.BranchLocation);
            bag.ProviderLocationID = branch.ProviderLocationID;

            var systemCountry = await _localStorageService.GetData<SystemsCountries>(DataName.SystemCountry);
            bag.SystemID = systemCountry.SystemID;


            // Whether a matching item is merged or replaced depends on AddItemToOrder and the
            // isQuantityChange flag.
            bag.AddItemToOrder(orderItem, isQuantityChange);

            // The bag is saved before counting, so CountBagItems, which rereads storage, includes
            // the new item.
            await _localStorageService.SetData(DataName.Bag, bag);

            // Returns null unless the caller asked for the item count.
            return returnBagCount ? await CountBagItems() : null;
        }


        public async Task<double?> CountBagItems()
        {
            var bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);

            return bag.BagItemCount;
        }

        public async Task UpdateBagLocalStorage(BagUIModel bag)
        {
            if (bag != null)
            {
                // A count of zero or less clears the stored bag and fires the change callbacks
                // instead of saving an empty bag. A null bag is ignored.
                if (bag.BagItemCount <= 0)
                {
                    await ClearBag();
                }
                else
                {
                    await _localStorageService.SetData(DataName.Bag, bag);
                }
            }
        }

        public async Task<BagUIModel> ValidateBag(BagUIModel bag = null)
        {
            if (bag == null)
            {
               bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);
            }

            try
            {
               // Only bags with a positive order id or with items are sent for validation; a new
               // empty bag with OrderId -1 is returned unchanged.
               if (bag.OrderId > 0 || bag.HasItems)
               {
                   var result = await _configurationDataService.ValidateBag(bag);

                   // When the order has expired or been completed, the stored bag, order id and
                   // table number are all cleared and a new empty bag is returned. Any other
                   // failure type returns the bag as it was.
                   if (result.FailureType == FailureType.OrderExpiredOrCompleted)
                   {
                       await ClearBag();
                       await _localStorageService.ClearData(DataName.OrderID);
                       await _localStorageService.ClearData(DataName.TableNumber);
                       bag = new BagUIModel();
                   }
               }
            }
            catch (Exception)
            {
            }

            return bag;
        }

        public async Task ClearBag()
        {
            await LocalStorageService.ClearData(DataName.Bag);

            // Reports a quantity of 0 before signalling the change; a callback that is not set is
            // skipped.
            OnQuantityChanged?.Invoke(0);
            BagHasChanged?.Invoke();
        }
    }
}
