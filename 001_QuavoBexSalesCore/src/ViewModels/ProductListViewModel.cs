using System.Collections.Generic;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The menu: its categories and their products.
    /// </summary>
    public class ProductListViewModel : BaseViewModel<List<HeaderCategoriesListItemUIModel>>
    {
        public ProductListViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }
    }
}
