/*
 * Popups that list id-name pairs share one fill sequence. The list comes from an overridable
 * source, then the close-button flag and the title follow, each set through a notifying property.
 * A pick goes through a command that records the selected pair and then calls the subclass's
 * handler. Cancel hides the popup unless a subclass overrides it. The generic variant runs a
 * parameter-aware init first and builds the list from the parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// A popup that lists id-name pairs: the subclass fills the list, the title and the close
    /// button, and acts on the picked item or on cancel.
    /// </summary>
    public abstract class BasePopupListViewModel : BaseViewModel
    {
        public BasePopupListViewModel(INavService navService,
                                      IDialogService dialogService,
                                      ILoggingApiService loggingApiService,
                                      IConfigurationDataService configurationDataService,
                                      ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        private Dictionary<int, string> _idNameList;
        public Dictionary<int, string> IdNameList
        {
            get => _idNameList;
            set
            {
                _idNameList = value;
                OnPropertyChanged(nameof(IdNameList));
            }
        }

        private bool _showCloseButton;
        public bool ShowCloseButton
        {
            get => _showCloseButton;
            set
            {
                _showCloseButton = value;
                OnPropertyChanged(nameof(ShowCloseButton));
            }
        }

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Holds the default pair, id 0 and a null name, until an item is picked.
        /// </summary>
        private KeyValuePair<int, string> _selectedItem;
        public KeyValuePair<int, string> SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private Command _cancelPopup;
        /// <summary>
        /// Created on first read and cached, so the view always binds to the same command.
        /// </summary>
        public Command CancelPopup => _cancelPopup ?? (_cancelPopup = new Command(async () => await ExecuteCancelPopup()));

        private Command<KeyValuePair<int, string>> _selectListItem;
        public Command<KeyValuePair<int, string>> SelectListItem => _selectListItem ?? (_selectListItem =
            new Command<KeyValuePair<int, string>>(async (item) =>
            {
                // Stored before the handler runs, so the handler and the bindings can both read
                // the pick through the property.
                SelectedItem = item;
                await ExecuteSelecListItem(item);
            }));

        public override async Task Init()
        {
            await base.Init();
            // Base init finishes before the list is built.
            await FillList(await SetIdNameList());
        }

        /// <summary>
        /// The list is set first, then the close-button flag, then the title; each assignment
        /// raises its own change notification.
        /// </summary>
        protected async Task FillList(Dictionary<int, string> idNameList)
        {
            IdNameList = idNameList;
            ShowCloseButton = await SetShowCloseButton();
            Title = await SetTitle();
        }

        protected virtual Task<Dictionary<int, string>> SetIdNameList()
        {
            // By default the current list is handed back. A subclass that sets IdNameList itself
            // before this runs keeps its list, and FillList only reassigns it.
            return Task.FromResult(IdNameList);
        }

        protected virtual Task<bool> SetShowCloseButton()
        {
            return Task.FromResult(ShowCloseButton);
        }

        protected virtual Task<string> SetTitle()
        {
            return Task.FromResult(Title);
        }

        protected virtual Task ExecuteCancelPopup()
        {
            // By default, cancel only hides the popup.
            return _navService.HidePopup();
        }

        protected abstract Task ExecuteSelecListItem(KeyValuePair<int, string> listItem);
    }

    /// <summary>
    /// A popup list started with a parameter from which the list is built.
    /// </summary>
    public abstract class BasePopupListViewModel<T> : BasePopupListViewModel
    {
        public BasePopupListViewModel(INavService navService,
                                      IDialogService dialogService,
                                      ILoggingApiService loggingApiService,
                                      IConfigurationDataService configurationDataService,
                                      ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        public async Task Init(T parameter)
        {
            // InitCode runs first, so a subclass can keep what it needs from the parameter before
            // the list is built from it.
            await InitCode(parameter);
            await FillList(await SetIdNameList(parameter));
        }

        protected virtual Task InitCode(T parameter)
        {
            return Task.CompletedTask;
        }

        protected virtual Task<Dictionary<int, string>> SetIdNameList(T parameter)
        {
            // Ignores the parameter by default and returns the current list, as the parameterless
            // version does.
            return Task.FromResult(IdNameList);
        }
    }
}
