/*
 * Shows one customer information page from the item passed to Init(parameter). Its type, title and
 * body come from the item's text resources. Only the FAQ type also loads its questions and answers
 * from the configuration data service, in the item's language.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// A page of customer information: the terms, the privacy policy, or the FAQ's questions and
    /// answers.
    /// </summary>
    public class InformationTextPageViewModel : BaseViewModel<CustomerInfoItem>
    {
        protected readonly IBrowserService _browserService;

        public InformationTextPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IBrowserService browserService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _browserService = browserService;
        }

        protected override async Task InitCode(CustomerInfoItem customerInfoItem)
        {
            IsBusy = true;
            CustomerInfoType = customerInfoItem.Type;
            // The link's text stands in when the item has no title; with neither, the title is
            // null.
            Title = customerInfoItem.TitleResource?.Value ?? customerInfoItem.LinkResource?.Value;
            Body = customerInfoItem.BodyResource?.Value;
            // Other types get an empty list in place of the FAQs.
            Faqs = customerInfoItem.Type == CustomerInfoType.Faqs
                ? await _configurationDataService.GetFaqs(customerInfoItem.LanguageID)
                : new List<S_TextResources>();
            IsBusy = false;
        }

        public CustomerInfoType CustomerInfoType { get; private set; }
        public string Title { get; private set; }
        public string Body { get; private set; }
        public IEnumerable<S_TextResources> Faqs { get; private set; } = new List<S_TextResources>();
    }
}
