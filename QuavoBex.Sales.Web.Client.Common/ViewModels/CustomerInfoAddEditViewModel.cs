/*
 * Builds and saves one customer info item: a link resource plus optional title and body text
 * resources, held in one language. `InitCode` takes a pair of language id and item id. It either
 * loads an existing item or creates a blank one with empty resources, then wraps the item in an
 * `EditContext`. The context's field-change handler keeps the title and body resources in line
 * with the item's `Type`. `Submit` runs `validate`, derives the resource keys from the link value,
 * inserts or updates depending on the item id, and then returns to the list page.
 */
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using Microsoft.AspNetCore.Components;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CustomerInfoAddEditViewModel : BaseViewModel<Tuple<int,int>>
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        private readonly NavigationManager _navigationManager;

        public CustomerInfoAddEditViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals,
            NavigationManager navigationManager) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
            _navigationManager = navigationManager;
        }

        public int LanguageId { get; set; }

        public List<Country> Countries { get; private set; }

        public S_Languages Language { get; private set; }       

        public EditContext EditContext { get; set; }

        public ObservableCollection<string> InvalidFields { get; set; }

        public List<S_Languages> Languages { get; private set; }

        public CustomerInfoItem CustomerInfoItem { get; private set; }
        /// <summary>
        /// `Item1` is the language id and `Item2` the item id. (0,0) gives a blank item, (3,0) a
        /// blank item in language 3, and (3,12) loads item 12 in language 3. For (0,12) or a
        /// negative language id no item is created, and `new EditContext(null)` throws
        /// `ArgumentNullException`.
        /// </summary>
        protected override async Task InitCode(Tuple<int,int> tuple)
        {
            IsBusy = true;
            Countries = await _webConfigurationDataService.SystenCountries();
            Console.WriteLine(tuple.Item1);
            Console.WriteLine(tuple.Item2);
            if(tuple.Item1 == 0 && tuple.Item2 == 0)
            {
                // `Languages` is loaded only on this path; the other paths leave it unset.
                Languages = await _webConfigurationDataService.GetAllLanguagesAndFlags(false);
                var customerInfoItem = new CustomerInfoItem();
                customerInfoItem.SystemID = _globals.SystemID;
                customerInfoItem.BodyResource = new S_TextResources();
                customerInfoItem.TitleResource = new S_TextResources();
                customerInfoItem.LinkResource = new S_TextResources();
                CustomerInfoItem = customerInfoItem;
            }
            else if(tuple.Item1 > 0)
            {
                LanguageId = tuple.Item1;
                Language = await _webConfigurationDataService.GetLanguageDetails(LanguageId);
                if(tuple.Item2 > 0)
                {
                    var customerInfoIntoItem = await _webConfigurationDataService.GetCustomerIntoItem(tuple.Item2);
                    if(customerInfoIntoItem != null)
                    {
                        CustomerInfoItem = await _webConfigurationDataService.CustomerIntoItemDetails(customerInfoIntoItem, tuple.Item1);
                        // The language from the route pair overrides whatever language the loaded
                        // item carried.
                        CustomerInfoItem.LanguageID = LanguageId;
                        // Empty resources replace missing ones, so form bindings and `validate`
                        // can read `.Value` without a null reference.
                        if(CustomerInfoItem.TitleResource == null)
                        {
                            CustomerInfoItem.TitleResource = new S_TextResources();
                        }
                        if (CustomerInfoItem.BodyResource == null)
                        {
                            CustomerInfoItem.BodyResource = new S_TextResources();
                        }
                    }
                }
                // An item id of 0, or one that is not found, opens a new item in this language.
                CustomerInfoItem ??= new CustomerInfoItem { SystemID = _globals.SystemID, LanguageID = LanguageId, BodyResource = new S_TextResources(), TitleResource = new S_TextResources(), LinkResource = new S_TextResources() };
            }

            EditContext = new EditContext(CustomerInfoItem);
            // The handler runs on every field change notification from the form, not only when
            // `Type` changes.
            EditContext.OnFieldChanged += EditContext_OnFieldChanged;
            IsBusy = false;
        }

        /// <summary>
        /// A `Link` item drops its title and body, so any typed text is discarded. Switching to
        /// another type restores blank resources, so title and body start empty again.
        /// </summary>
        private void EditContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            if (CustomerInfoItem.Type == CustomerInfoType.Link)
            {
                CustomerInfoItem.TitleResource = null;
                CustomerInfoItem.BodyResource = null;
            }
            else
            {
                if (CustomerInfoItem.TitleResource == null)
                {
                    CustomerInfoItem.TitleResource = new S_TextResources();
                }
                if (CustomerInfoItem.BodyResource == null)
                {
                    CustomerInfoItem.BodyResource = new S_TextResources();
                }
            }
        }

        public string GetInputClass(string field)
        {
            // Before the first `Submit`, `InvalidFields` is null and every field gets the plain
            // class. The names checked are those `validate` adds, such as "Country" or "Title".
            if (InvalidFields?.Contains(field) ?? false)
            {
                return "form-control invalid";
            }
            else
            {
                return "form-control";
            }
        }

        /// <summary>
        /// Rebuilds the list on each call. Title and body are checked only for non-`Link` types,
        /// but the link value is always read, so `LinkResource` must be non-null here.
        /// </summary>
        void validate()
        {
            InvalidFields = new ObservableCollection<string>();

            if (CustomerInfoItem.CountryID == 0)
            {
                InvalidFields.Add("Country");
            }
            if (String.IsNullOrEmpty(CustomerInfoItem.LinkResource.Value))
            {
                InvalidFields.Add("Link");
            }
            if(CustomerInfoItem.LanguageID == 0)
            {
                InvalidFields.Add("Language");
            }
            if(CustomerInfoItem.Type != CustomerInfoType.Link)
            {
                if (String.IsNullOrEmpty(CustomerInfoItem.TitleResource.Value))
                {
                    InvalidFields.Add("Title");
                }
                if (String.IsNullOrEmpty(CustomerInfoItem.BodyResource.Value))
                {
                    InvalidFields.Add("Body");
                }
            }
           
        }

        public async Task Submit()
        {
            validate();
            if (InvalidFields.Count == 0)
            {
                // All three keys share the link value with different prefixes: a link value "abc"
                // gives "Linkabc", "Titleabc" and "Bodyabc". Two items with the same link value
                // therefore get the same keys.
                CustomerInfoItem.LinkKey = $"Link{CustomerInfoItem.LinkResource.Value}";
                CustomerInfoItem.TitleKey = $"Title{CustomerInfoItem.LinkResource.Value}";
                CustomerInfoItem.BodyKey = $"Body{CustomerInfoItem.LinkResource.Value}";

                CustomerInfoItem.LinkResource.Key = CustomerInfoItem.LinkKey;
                // Title and body are null for `Link` items after the field handler runs, so their
                // keys are set only when they exist.
                if(CustomerInfoItem.TitleResource != null)
                {
                    CustomerInfoItem.TitleResource.Key = CustomerInfoItem.TitleKey;
                }
                if (CustomerInfoItem.BodyResource != null)
                {
                    CustomerInfoItem.BodyResource.Key = CustomerInfoItem.BodyKey;
                }

                // `IsBusy` is raised only once validation passes, and it stays true through the
                // save and the navigation.
                IsBusy = true;

                // A positive id marks an item that already exists; 0 means a new item.
                if (CustomerInfoItem.CustomerInfoItemID > 0)
                {
                    await _webConfigurationDataService.UpdateCustomerIntoItem(CustomerInfoItem);
                }
                else
                {
                    await _webConfigurationDataService.InsertCustomerIntoItem(CustomerInfoItem);
                }
                // `forceLoad` false navigates within the app without a full page reload; the
                // relative path resolves against the app's base URI.
                _navigationManager.NavigateTo($"customer-info-list",false);
            }
        }
    }
}
