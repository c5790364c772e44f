/*
 * Backs a popup list of languages. The popup framework passes in the language list, and
 * SetIdNameList turns it into ID-to-name pairs for display. Picking a different language saves its
 * ID to local storage, closes the popup with true, shows a confirmation and reloads text resources
 * for this view model. Picking the language already stored only closes the popup, and cancel
 * closes it with false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class LanguagesListViewModel : BasePopupListViewModel<List<S_Languages>>
    {
        private ITextResourceService _textResourceService;
        public LanguagesListViewModel(INavService navService,
                                      IDialogService dialogService,
                                      ILoggingApiService loggingApiService,
                                      IConfigurationDataService configurationDataService,
                                      ILocalStorageService localStorageService,
                                      ITextResourceService textResourceService)
                                      : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _textResourceService = textResourceService;
        }

        /// <summary>
        /// Keeps the incoming list for binding; the pairs shown in the list come from
        /// SetIdNameList.
        /// </summary>
        protected override async Task InitCode(List<S_Languages> languages)
        {
            Languages = languages;
        }


        private List<S_Languages> _languages;
        public List<S_Languages> Languages
        {
            get
            {
                return _languages;
            }
            private set
            {
                _languages = value;
                OnPropertyChanged(nameof(Languages));
            }
        }

        protected override async Task ExecuteCancelPopup()
        {
            await _navService.HidePopup(false);
        }

        protected override async Task<Dictionary<int, string>> SetIdNameList(List<S_Languages> parameter)
        {
            var idNameList = new Dictionary<int, string>();
            // Dictionary.Add throws on a repeated LanguageID, so the list must hold unique IDs;
            // entries with IDs 1 and 2 give two keys, two entries with ID 1 throw.
            parameter.ForEach(l => { idNameList.Add(l.LanguageID, l.Name); });
            return idNameList;
        }

        protected override async Task ExecuteSelecListItem(KeyValuePair<int, string> listItem)
        {
            try
            {
                var newlanguageId = listItem.Key;
                // Only an ID that differs from the stored LanguageID triggers the save, message
                // and reload; re-picking the current language takes the else branch and just
                // closes the popup.
                var currentlanguageId = await _localStorageService.GetData<int>(DataName.LanguageID);
                if (currentlanguageId != newlanguageId)
                {
                    await _localStorageService.SetData(DataName.LanguageID, listItem.Key);
                    // The popup is closed with true before the message and reload, whereas cancel
                    // closes it with false.
                    await _navService.HidePopup(true);
                    // The message language is chosen by comparing the selected display name with
                    // one fixed name; every other selection gets the English message.
                    if (listItem.Value == "العربية")
                    {
                        await _dialogService.ShowMessage("تم تحديث اللغة", "معلومات");
                    }
                    else
                    {
                        await _dialogService.ShowMessage("Language has been updated", "Info");
                    }

                    // Reloads text resources after the new LanguageID is stored, so the strings
                    // fetched match the new language.
                    await _textResourceService.GetTextResources(this);
                }
                else
                {
                    await _navService.HidePopup(true);
                }
            }
            catch (OfflineException)
            {
                // An OfflineException from any step above, including the storage read and write or
                // the reload, sends the user to the offline page instead.
                await _navService.ShowOfflinePage();
            }
        }

        /// <summary>
        /// This popup always shows its close button.
        /// </summary>
        protected override async Task<bool> SetShowCloseButton()
        {
            return true;
        }
    }
}
