/*
 * Loads the branch list and feedback types for a customer-feedback filter form, then fetches the
 * feedback that matches one shared `FeedbackFilter` object. `InitCode` creates that filter and
 * wraps it in an `EditContext`. The change handlers write parsed dropdown values into the same
 * filter, and `Search` checks the date range, normalises the status and queries the service.
 * `ClearFilter` swaps in a new filter and a new context, so the form must bind to the current
 * `EditContext` to edit the filter that `Search` reads.
 */
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CustomerFeedbacksViewModel : BaseViewModel
    {
        /// <summary>
        /// The injected configuration service is cast to the web interface in the constructor; an
        /// implementation without that interface throws `InvalidCastException` there.
        /// </summary>
        private IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        public CustomerFeedbacksViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _localStorageService = localStorageService;
            _globals = globals;
        }

        public List<CustomerFeedbackDto> CustomersFeedback { get; set; }

        public List<Branch> Branches { get; set; }

        public int SelectedBranchID { get; private set; }

        public List<FeedbackTypes> feedbackTypes { get; set; }

        public int SelectedfeedbackTypeID { get; set; }

        public int SelectedStatus { get; set; }

        public FeedbackFilterDto FeedbackFilter { get; set; }

        /// <summary>
        /// Today's local date as a year-month-day string, computed once per `InitCode`.
        /// </summary>
        public string endMinDate { get; set; }

        public bool ShowFilterResult { get; set; }

        public bool IsBusyFilterResult { get; set; }

        public EditContext EditContext { get; set; }

        public ObservableCollection<string> InvalidFields { get; set; }

        protected override async Task InitCode()
        {
            IsBusy = true;

            endMinDate = DateTime.Now.ToString("yyyy-MM-dd");
            feedbackTypes = new List<FeedbackTypes>();
            Branches = new List<Branch>();
            FeedbackFilter = new FeedbackFilterDto();
            CustomersFeedback = new List<CustomerFeedbackDto>();

            // If either lookup call throws, `IsBusy` is left true because the reset runs only at
            // the end.
            feedbackTypes = await _webConfigurationDataService.GetFeedbackTypes();

            var branches = await _webConfigurationDataService.GetBranchNamesBySystemId();
            // Sorted by `Name` using the default string comparer, so the dropdown order does not
            // depend on the service's order.
            Branches = branches.OrderBy(e => e.Name).ToList();

            // The EditContext wraps this FeedbackFilter instance; ClearFilter swaps in a new
            // filter object and a new context around it.
            EditContext = new EditContext(FeedbackFilter);

            IsBusy = false;
        }

        public async Task OnBranchChange(string id)
        {
            // `int.Parse` throws `FormatException` on a non-numeric id such as an empty string;
            // "3" stores branch 3 in the filter.
            FeedbackFilter.SelectedBranchID = int.Parse(id);
        }

        public async Task OnFeedbackTypeChange(string id)
        {
            FeedbackFilter.SelectedFeedbackTypeID = int.Parse(id);
        }

        public async Task OnRatingChange(string id)
        {
            FeedbackFilter.AvgRating = int.Parse(id);
        }

        public async Task Search()
        {
            IsBusyFilterResult = true;
            InvalidFields = new ObservableCollection<string>();

            bool isvalid = true;

            // Equal dates pass the check; only a start date after the end date blocks the query.
            if (FeedbackFilter.FromDate > FeedbackFilter.ToDate)
            {
                isvalid = false;
                InvalidFields.Add("To Date should be greater than or equal to From Date");
            }

            if (isvalid)
            {
                // "-1" is the value `ClearFilter` stores for "no status", so it is treated like an
                // empty status and sent as "". `StatusID` is not changed in this branch.
                if (String.IsNullOrEmpty(FeedbackFilter.Status) || FeedbackFilter.Status == "-1")
                {
                    FeedbackFilter.Status = "";
                }
                else
                {
                    // `Enum.Parse` accepts a member name or a numeric string, and the value goes
                    // through `int` to `byte`; an unknown name throws `ArgumentException`, which
                    // leaves `IsBusyFilterResult` true.
                    FeedbackFilter.StatusID = (byte)(int)Enum.Parse(typeof(CustomersFeedbackStatus), FeedbackFilter.Status);
                }

                CustomersFeedback = await _webConfigurationDataService.GetCustomersFeedback(FeedbackFilter);

                // This is set only after a valid search and is never reset here, so once results
                // are shown they stay visible.
                ShowFilterResult = true;
            }

            IsBusyFilterResult = false;
        }

        public async Task ClearFilter()
        {
            InvalidFields = new ObservableCollection<string>();
            FeedbackFilter = new FeedbackFilterDto()
            {
                SelectedBranchID = 0,
                SelectedFeedbackTypeID = 0,
                AvgRating = 0,
                Status = "-1"
            };
            // A new `EditContext` is needed because a context is bound to one model instance; the
            // old one would keep tracking the discarded filter.
            EditContext = new EditContext(FeedbackFilter);
        }
    }
}
