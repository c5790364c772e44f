/*
 * Prepares a popup for one product option. InitCode keeps the option, builds a header model
 * carrying its name, and exposes the option's single child option group, if there is one, as a
 * one-element list for the view to show.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The customisations of one chosen option of a product, such as the sauces of a side.
    /// </summary>
    public class OptionItemOptionsViewModel : BaseViewModel<OptionItemUIModel>
    {
        public OptionItemOptionsViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override Task InitCode(OptionItemUIModel optionItem)
        {
            OptionItem = optionItem;
            OptionItemOptions = new OptionItemOptionsUIModel { ItemName = optionItem.Name };
            // Wrapped in a list so the view binds a list whether or not the option has options of
            // its own. No child option gives an empty list, never null.
            ItemCustomizations = optionItem.ChildOption == null
                ? new List<ProductOptionsUIModel>()
                : new List<ProductOptionsUIModel> { optionItem.ChildOption };
            return Task.CompletedTask;
        }

        public OptionItemUIModel OptionItem { get; private set; }

        public OptionItemOptionsUIModel OptionItemOptions { get; private set; }

        /// <summary>
        /// Starts empty, so any binding read before InitCode sees no groups rather than null.
        /// </summary>
        public IEnumerable<ProductOptionsUIModel> ItemCustomizations { get; private set; } = new List<ProductOptionsUIModel>();
    }
}
