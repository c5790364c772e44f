/*
 * Form state for adding loyalty points to one customer. InitCode takes the customer id, builds a
 * points DTO that targets only that customer and binds an EditContext to it. Submit rejects a
 * missing or zero point value; otherwise it sends the DTO to the configuration service and then
 * returns to that customer's details page. InitCode must run before Submit, because Submit reads
 * the DTO it creates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddCustomerPointsViewModel : BaseViewModel<int>
    {
        private Globals _globals;
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;
        public AddCustomerPointsViewModel( INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, NavigationManager navigationManager)
          : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals=globals;
            // Throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager=navigationManager;
        }
         

     
     
        public AddPointsToCustomersDto AddPointsToCustomersDto { get; private set; }
      
        public EditContext EditContext { get; private set; }
        public List<string> InvalidFields { get; set; }
        /// <summary>
        /// Kept so Submit can build the return URL after the DTO has been sent.
        /// </summary>
        private int customerID { get; set; }
        protected override async Task InitCode(int id)
        {
            customerID = id;
            var addPoints = new AddPointsToCustomersDto()
            {
                CustomerIDs = new List<int>() { id }
            };
            AddPointsToCustomersDto = addPoints;
            // The EditContext wraps the same DTO instance, so form edits land directly in
            // AddPointsToCustomersDto.
            EditContext = new EditContext(addPoints);
            
        }

        public async Task Submit()
        {
            // Cleared first so a message from an earlier attempt does not remain after a valid
            // submit.
            InvalidFields = null;
            // Only null and 0 are rejected, so a negative value such as -5 is sent.
            if (AddPointsToCustomersDto.Points==null || AddPointsToCustomersDto.Points==0)
            {
                InvalidFields = new List<string>() { "Please add points."};
            }
            else
            {
                await _webConfigurationDataService.AddPointsToCustomers(AddPointsToCustomersDto);
                // Runs only after the awaited save completes. For id 42 it goes to
                // "customer-details/42" without a full page reload.
                _navigationManager.NavigateTo($"customer-details/{customerID}",false);
            }
        }

    }
}
