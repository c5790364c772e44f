/*
 * Loads the nutritional information of a product variant by its ID and publishes it for display.
 * Each item's Amount is formatted with G29 and parsed back, which drops trailing zeros from the
 * decimal's scale. A flag is then derived that shows the daily-percent column only when at least
 * one item has a positive DailyPercent.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class NutritionalInformationViewModel : BaseViewModel<int>
    {

        public NutritionalInformationViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IProductService productService)
                : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }


        protected override async Task InitCode(int ProductVariantID = 0)
        {
            var productVariant = await _configurationDataService.GetProductNutritionalInformation(ProductVariantID);

            if (productVariant != null)
            {
                foreach (var item in productVariant.P_ProductVariantNutritionalItems)
                {
                    // For example, an Amount of 12.500m formats as "12.5" and parses back to
                    // 12.5m, so it is displayed without the trailing zeros.
                    item.Amount = Convert.ToDecimal(item.Amount.ToString("G29"));
                }
            }

            ProductVariant = productVariant;

            // This is false when no variant was returned; the null check must come first so the
            // items are never read from a null variant.
            _showDailyPercentColumn = ProductVariant != null && ProductVariant.P_ProductVariantNutritionalItems.Where(p => p.DailyPercent > 0).Any();
            ShowDailyPercentColumn = _showDailyPercentColumn;


        }

        private ProductVariant _productVariant { get; set; }
        public ProductVariant ProductVariant
        {
            get => _productVariant;
            set
            {
                _productVariant = value;
                OnPropertyChanged("ProductVariant");
            }
        }

        private bool _showDailyPercentColumn { get; set; }
        public bool ShowDailyPercentColumn
        {
            get => _showDailyPercentColumn;
            set
            {
                _showDailyPercentColumn = value;
                OnPropertyChanged("ShowDailyPercentColumn");
            }
        }



    }


}
