/*
 * Keeps the position passed in when the map page opens and exposes it as a notifying property.
 * InitCode stores the argument through the property setter so listeners are told of the change,
 * and any exception is shown to the user in an error dialog instead of being propagated.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class MapPageViewModel : BaseViewModel<PositionUIModel>
    {
        public MapPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
               : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        { }

        protected override async Task InitCode(PositionUIModel positionUIModel)
        {
            try
            {
                PositionUIModel = positionUIModel;              
            }
            catch (Exception e)
            {
                await _dialogService.ShowMessage(e.Message, "Error");
            }
        }

        private PositionUIModel _positionUIModel;

        public PositionUIModel PositionUIModel
        {
            get => _positionUIModel;
            set
            {
                _positionUIModel = value;
                // The notification is raised after the field is assigned, so listeners that read
                // the property get the new value.
                OnPropertyChanged("PositionUIModel");
            }
        }
    }
}
