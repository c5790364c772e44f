/*
 * Backs a page for managing the current system's promotional products. InitCode loads the existing
 * promotions, and Search fetches product variants by name; the ID of the variant the user picks is
 * kept in selectedID for saving. SaveAsync creates a promotion and EditPromotionalProduct updates
 * one. Both first validate type, product and dates, and report any failure through ShowAlert,
 * AlertContent and AlertClass instead of throwing. Before editing, GetPromotionalProductByID must
 * run so that PromotionalProducts, selectedID and StartDate hold the stored record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class PromotionalProductsViewModel : BaseViewModel
    {
        /// <summary>
        /// The same object as the configuration service passed to the base class, cast in the
        /// constructor to reach the promotion-specific calls.
        /// </summary>
        IWebConfigurationDataService _webConfigurationDataService;
        /// <summary>
        /// Product variant ID picked from the search results. Both save methods reject values of
        /// zero or less and copy it into ProductVariantID.
        /// </summary>
        public int selectedID;
        public readonly Globals _globals;
        public PromotionalProductsViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals) : base(navService,
                dialogService,
                loggingApiService,
                configurationDataService,
                localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
        }

        public List<PromotionalProductsDto> PromotionalProductsDto { get; set; } = new List<PromotionalProductsDto>();
        public PromotionalProducts PromotionalProducts { get; set; } = new PromotionalProducts();
        public string PageExceptionMessage { get; private set; } = string.Empty;
        public PromotionalProductsSearchDto SearchDto { get; set; } = new PromotionalProductsSearchDto();
        public List<CustomeTuple<int, string>> ProductsNameVariantKVP { get; set; } = new List<CustomeTuple<int, string>>();
        public List<CustomeTuple<int, string>> ProductsNameVariantKVPList { get; set; } = new List<CustomeTuple<int, string>>();
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public bool DisableSearch { get; set; }
        /// <summary>
        /// Start date edited apart from PromotionalProducts.StartDate. The save methods copy it
        /// across before they validate.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Any exception during loading is caught: IsBusy is reset and PageExceptionMessage is set.
        /// PromotionalProductsDto keeps its previous value, which is the empty list on first load.
        /// </summary>
        protected override async Task InitCode()
        {
            try
            {
                IsBusy = true;
                PromotionalProductsDto = await _webConfigurationDataService.GetPromotionalProductsBySystemID();
                IsBusy = false;
            }

            catch (Exception)
            {
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }
        }


        /// <summary>
        /// The service is queried only when the name has at least three characters. Shorter or
        /// empty input clears the results, so "ab" shows nothing while "abc" triggers a lookup.
        /// </summary>
        public async Task Search()
        {
            if (string.IsNullOrEmpty(SearchDto.ProductName) || SearchDto.ProductName.Length < 3)
            {
                ProductsNameVariantKVP = new List<CustomeTuple<int, string>>();
                return;
            }
            ProductsNameVariantKVP = await _webConfigurationDataService.GetProductsNameAndVariantID(SearchDto);
            IsBusy = false;
        }
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which sets the alert fields
        /// and returns false. The record is filled in and sent to the service only when every check
        /// passes.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            // The edited start date is copied only if it is today or later. Otherwise
            // PromotionalProducts keeps its current StartDate, so picking yesterday leaves the old
            // value, and the start-date check below then judges that old value.
            if (StartDate != null && StartDate >= DateTime.Now.Date)
                PromotionalProducts.StartDate = (DateTime)StartDate;

            if (PromotionalProducts.PromotionalProductType == PromotionalProductsType.Undefined)
            {
                AlertContent = "please select Promotional type";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if (selectedID <= 0)
            {
                AlertContent = "please search and select product from the list";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            // An end date is optional only for PromoBoughtProduct; every other type needs one.
            if (PromotionalProducts.EndDate is null && PromotionalProducts.PromotionalProductType != PromotionalProductsType.PromoBoughtProduct)
            {
                AlertContent = "please select end date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if (PromotionalProducts.EndDate is not null && PromotionalProducts.EndDate < DateTime.Today)
            {
                AlertContent = "End date cannot be less than today's date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if (PromotionalProducts.StartDate < DateTime.Today)
            {
                AlertContent = "Start date cannot be less than today's date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            // The null guard matters because a PromoBoughtProduct may have no end date.
            if (PromotionalProducts.EndDate is not null && PromotionalProducts.StartDate > PromotionalProducts.EndDate)
            {
                AlertContent = "Start date cannot be greater than End Date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            // These fields are set only after validation, so a rejected save leaves them as the
            // user edited them. Product is cleared, so the service identifies the variant only by
            // ProductVariantID, and SystemID ties the record to the current system.
            PromotionalProducts.ProductVariantID = selectedID;
            PromotionalProducts.Product = null;
            PromotionalProducts.SystemID = _globals.SystemID;
            PromotionalProducts? promotionalProducts = await _webConfigurationDataService.SavePromotionalProducts(PromotionalProducts);

            // A null result counts as a rejected save, which the message attributes to an existing
            // active promotion for the product.
            if (promotionalProducts == null)
            {
                AlertContent = $"Coudlnt save ,Please check if there is active promotional product for this product";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }

            // A returned object whose ID is zero or less also yields false, but without setting an
            // alert.
            return promotionalProducts.PromotionalProductID > 0;
        }

        /// <summary>
        /// Returns true once the service call finishes; any exception from the service reaches the
        /// caller.
        /// </summary>
        public async Task<bool> DeletePromotionalProduct(int promotionalProductID)
        {
            await _webConfigurationDataService.DeletePromotionalProducts(promotionalProductID);
            return true;
        }

        /// <summary>
        /// Runs the same checks as SaveAsync, with two differences. StartDate is copied whenever it
        /// is set, even if it is past. Neither date is compared with today, so a promotion that has
        /// already started still passes validation.
        /// </summary>
        public async Task<bool> EditPromotionalProduct()
        {
            if (StartDate != null)
                PromotionalProducts.StartDate = (DateTime)StartDate;

            if (PromotionalProducts.PromotionalProductType == PromotionalProductsType.Undefined)
            {
                AlertContent = "please select Promotional type";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if (selectedID <= 0)
            {
                AlertContent = "please search and select product from the list";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if (PromotionalProducts.EndDate is null && PromotionalProducts.PromotionalProductType != PromotionalProductsType.PromoBoughtProduct)
            {
                AlertContent = "please select end date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            // With a null EndDate the lifted comparison yields false, so a PromoBoughtProduct with
            // no end date passes.
            if (PromotionalProducts.StartDate > PromotionalProducts.EndDate)
            {
                AlertContent = "Start date cannot be greater than End Date ";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            PromotionalProducts.ProductVariantID = selectedID;

            // Unlike SaveAsync, Product and SystemID are left as they were loaded.
            if (await _webConfigurationDataService.EditPromotionalProducts(PromotionalProducts) == null)
            {
                AlertContent = "Couldn't save ,Please check if there is active promotion for this product";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Loads a record for editing and primes selectedID, the search text and StartDate from it,
        /// so the edit checks start from the stored values. If the service returns null, none of
        /// these are set.
        /// </summary>
        public async Task GetPromotionalProductByID(int promotionalProductID)
        {
            PromotionalProducts = await _webConfigurationDataService.GetPromotionalProductByID(promotionalProductID);
            if (PromotionalProducts != null)
            {
                selectedID = PromotionalProducts.ProductVariantID;
                SearchDto.ProductName = PromotionalProducts?.Product?.Name ?? string.Empty;
                // True when the promotion's start lies before the current time.
                DisableSearch = PromotionalProducts?.StartDate < DateTime.Now;
                StartDate = PromotionalProducts?.StartDate;
            }

        }


    }
}
