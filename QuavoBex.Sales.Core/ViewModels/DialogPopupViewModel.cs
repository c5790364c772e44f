/*
 * Backs a popup that confirms a branch choice. InitCode stores the given DialogPopup and takes the
 * branch from its confirm parameter. The success command saves that branch's ID and name to local
 * storage, navigates to the categories page, then hides popups. The close command hides a single
 * popup. Both commands are built on first access and reused afterwards.
 */
using System;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class DialogPopupViewModel : BaseViewModel<DialogPopup>
    {

        private LocationListPopupUIModel _selectedbranch;
        /// <summary>
        /// Starts as an empty DialogPopup, so bindings see a non-null value before InitCode
        /// replaces it.
        /// </summary>
        DialogPopup _dialogPopup = new DialogPopup();

        public DialogPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService
          ) :
            base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {

        }

        /// <summary>
        /// IsBusy stays set only while the dialog is assigned, since nothing here is awaited. The
        /// branch to confirm comes as the dialog's confirm parameter.
        /// </summary>
        protected override async Task InitCode(DialogPopup dialogPopup)
        {
            IsBusy = true;
            DialogPopup = dialogPopup;
            // The "as" cast yields null when the parameter is not a LocationListPopupUIModel,
            // which leaves SelectedBranch null.
            SelectedBranch = dialogPopup.ConfirmCommanParameter as LocationListPopupUIModel;
            IsBusy = false; 
        }

        public LocationListPopupUIModel SelectedBranch
        {
            get
            {
                return _selectedbranch;
            }
            private set
            {
                _selectedbranch = value;
                OnPropertyChanged(nameof(SelectedBranch));

            }
        }

        private async Task Confirm()
        {
            // Needs a non-null SelectedBranch whose BranchID is numeric text. Otherwise this line
            // throws before either value is stored.
            await _localStorageService.SetData(DataName.BranchID, int.Parse(SelectedBranch.BranchID));
            await _localStorageService.SetData(DataName.BranchName, SelectedBranch.BranchName);

            // Navigation is awaited before any popup is hidden, and the two hides then run one
            // after the other.
            await _navService.NavigateTo<CategoriesPageViewModel>(true);
            await _navService.HidePopup(false);
            await _navService.HidePopup(false); 
        }
        private async Task Close()
        {
            await _navService.HidePopup(false);
        }


        Command _SuccessBtnTappedCommand;

        public Command SuccessBtnTappedCommand
        {
            get
            {
                // The ?? assigns the field only once, so every later get returns the same Command
                // instance.
                return _SuccessBtnTappedCommand ?? (_SuccessBtnTappedCommand = new Command(async () =>
                {
                    await Confirm();
                }));
            }
        }

        Command _CloseBtnTappedCommand;

        public Command CloseBtnTappedCommand
        {
            get
            {
                return _CloseBtnTappedCommand ?? (_CloseBtnTappedCommand = new Command(async () =>
                {
                    await Close();
                }));
            }
        }

        public DialogPopup DialogPopup
        {
            get
            {
                return _dialogPopup;
            }
            private set
            {
                _dialogPopup = value;
                OnPropertyChanged(nameof(DialogPopup));
            }
        }
    }
}
