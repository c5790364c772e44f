/*
 * Loads one customer's personal details by id and then attaches the payment methods for that
 * customer. Both calls go through the base class's configuration service with no cast.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CustomerDetailsViewModel : BaseViewModel<int>
    {
        public CustomerDetailsViewModel(INavService navService,
                                        IDialogService dialogService,
                                        ILoggingApiService loggingApiService,
                                        IConfigurationDataService configurationDataService,
                                        ILocalStorageService localStorageService) :
                                        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        public PersonalDetailsUIModel PersonalDetails { get; private set; }

        protected override async Task InitCode(int id)
        {
            PersonalDetails = await _configurationDataService.GetPersonalDetail(id);
            // This call must follow the first one, because it needs the CountryID from the loaded
            // details. It throws NullReferenceException if the details came back null.
            PersonalDetails.PaymentItems = await _configurationDataService.GetCustomerPaymentMethodsUI(id, PersonalDetails.CountryID);
        }
    }
}
