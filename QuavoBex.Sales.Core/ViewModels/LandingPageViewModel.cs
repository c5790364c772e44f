/*
 * Drives the landing screen by loading the system country list into the shared location service on
 * initialisation and setting the button label from how many countries there are. Its command then
 * either switches straight to the only country or opens a popup list of all countries. The
 * location service's Countries list is the state both steps share. CanExecuteDisplayCountries
 * starts false and is set true only at the end of InitCode, so the command cannot run before the
 * list is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class LandingPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared location service; InitCode writes its Countries list, and ExecuteDisplayCountries
        /// reads it back and changes country through it.
        /// </summary>
        ILocationService _locationService;
        public LandingPageViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            ILocationService locationService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _locationService = locationService;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            // The list is kept on the shared service rather than in this view model, so the popup
            // list and ChangeCountry both see this same list.
            _locationService.Countries = await _configurationDataService.SystenCountries();

            // Exactly one country means there is nothing to choose, so the label invites the user
            // to continue; zero or several countries get the selection label.
            if (_locationService.Countries.Count == 1)
            {
                BtnText = "Press here to continue";
            }
            else
            {
                BtnText = "Select A Country";
            }
            // Enabled only after Countries is assigned, which opens the command to user taps.
            CanExecuteDisplayCountries = true;
            IsBusy = false;

        }

        private async Task ExecuteDisplayCountries()
        {
            // Disabled first so a repeated tap cannot start a second country change or popup while
            // this one is awaited.
            CanExecuteDisplayCountries = false;
            ShowPleaseWait = true;
            if (_locationService.Countries.Count == 1)
            {
                // With a single country it changes to it directly and skips the list.
                await _locationService.ChangeCountry(_locationService.Countries.First().CountryID);
            }
            else
            {
                await _navService.PopupList<LandingCountryListViewModel, List<Country>>(_locationService.Countries, false);
            }
        }

        private bool _ShowPleaseWait;
        public bool ShowPleaseWait
        {
            get
            {
                return _ShowPleaseWait;
            }
            private set
            {
                _ShowPleaseWait = value;
                OnPropertyChanged(nameof(ShowPleaseWait));
            }
        }

        private string _btnText;
        public string BtnText
        {
            get
            {
                return _btnText;
            }
            private set
            {
                _btnText = value;
                OnPropertyChanged(nameof(BtnText));
            }
        }

        private Command _cmdDisplayCountries;
        public Command CmdDisplayCountries
        {
            get
            {

                // Created lazily on first read; the can-execute delegate reads the backing field,
                // so it reports whatever CanExecuteDisplayCountries last set.
                return _cmdDisplayCountries ?? (_cmdDisplayCountries = new Command(async () =>
                {
                    await ExecuteDisplayCountries();
                },
                () =>
                {
                    return _canExecuteDisplayCountries;
                }));
            }
        }

        private bool _canExecuteDisplayCountries;
        public bool CanExecuteDisplayCountries
        {
            get
            {
                return _canExecuteDisplayCountries;
            }
            set
            {
                _canExecuteDisplayCountries = value;
                // Re-queries the command so bound controls update their enabled state; the getter
                // call also creates the command if it does not exist yet.
                CmdDisplayCountries.ChangeCanExecute();
            }
        }
    }
}
