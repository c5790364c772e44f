/*
 * Manages the Airship integration settings for the current system and the links between its
 * branches and Airship units. InitCode loads the system's integration rows and sorted branch names
 * and picks the Airship row. If that row exists, it loads the unit list, copies existing
 * branch-unit links onto the branches and shows the linking section. Otherwise it prepares an
 * empty Airship row with the linking section hidden. Submit validates the row and then updates or
 * inserts it. OnDropDownChanged gathers per-branch unit choices in linkingData, which
 * AddEditLinkingData stamps with ids and saves.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;


namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditIntegrationDataViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        public AddEditIntegrationDataViewModel(INavService navService,
                                        IDialogService dialogService, ILoggingApiService loggingApiService,
                                        IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals) :
            base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            // Throws InvalidCastException if the injected service is not an
            // IWebConfigurationDataService.
            _webConfigurationDataService=(IWebConfigurationDataService)configurationDataService;
        }

        public ObservableCollection<string> InvalidFields { get; set; }
        public ObservableCollection<string> InvalidLinkingFields { get; set; }

        public EditContext AirshipEditContext { get; set; }
        public List<IntegrationData> integrationData { get; set; }
        public IntegrationData AirshipData { get; set; }

        public bool ShowAirshipContent { get; set; }

        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public string AirshipButtonName { get; set; }
        public string LinkingButtonName { get; set; }
        public List<Branch> Branchs { get; set; }
        public List<UnitDataItem> unitDataItems { get; set; }

        public bool ShowBranchUnitLinkingSection { get; set; }

        /// <summary>
        /// Holds only the branches whose dropdown changed. It starts empty in InitCode, so
        /// unchanged branches are not sent.
        /// </summary>
        public List<IntegrationBranchUnitLinking> linkingData { get; set; }
        protected override async Task InitCode()
        {
            IsBusy = true;
            ShowAlert = false;
            ShowAirshipContent = false;

            integrationData = new List<IntegrationData>();

            Branchs = new List<Branch>();

            unitDataItems = new List<UnitDataItem>();
            linkingData = new List<IntegrationBranchUnitLinking>();

            integrationData = await _webConfigurationDataService.GetIntegrationDataBySystemID();
            var branchsList = await _webConfigurationDataService.GetBranchNamesBySystemId();
            // Sorted by name for display.
            Branchs = branchsList.OrderBy(x => x.Name).ToList();
            ShowAirshipContent = true;
            // Only the first row of the Airship type is used.
            AirshipData = integrationData.Where(i => i.IntegrationTypeID == (int)IntegrationTypesEnum.Airship).FirstOrDefault();
            if (AirshipData != null)
            {
                unitDataItems = await _webConfigurationDataService.GetAirShipUnits();
                if (unitDataItems != null)
                {
                    // The -1 entry is offered as a "remove" choice and reaches linkingData through
                    // OnDropDownChanged like any other unit id.
                    unitDataItems.Add(new UnitDataItem() { id = -1, name = "Remove Unit Linking", is_root = false });
                    // BranchUnitLinks must be non-null here, because Count is read directly.
                    if (AirshipData.BranchUnitLinks.Count > 0)
                    {
                        foreach (var item in AirshipData.BranchUnitLinks)
                        {
                            // ToList exists only to run the Select, whose lambda sets UnitID on
                            // each matching branch so its dropdown shows the current link. The
                            // list it returns is discarded.
                            Branchs.Where(x => x.BranchID == item.BranchID)
                           .Select(u => { u.UnitID = item.UnitID; return u; }).ToList();
                        }
                    }


                    // Reached only when the unit list loaded. If GetAirShipUnits returns null, the
                    // section stays hidden and LinkingButtonName is left unset.
                    ShowBranchUnitLinkingSection = true;
                    if (AirshipData.BranchUnitLinks.Count > 0)
                    {
                        LinkingButtonName = "Update linking data";
                    }
                    else
                    {
                        LinkingButtonName = "Save linking data";
                    }
                }

                AirshipEditContext = new EditContext(AirshipData);
                AirshipButtonName = "Update main data";
            }
            else
            {
                // Only the type is set. IntegrationDataID is not set, so Submit takes the add
                // path.
                AirshipData = new IntegrationData
                {
                    IntegrationTypeID = (int)IntegrationTypesEnum.Airship
                };

                AirshipEditContext = new EditContext(AirshipData);
                ShowBranchUnitLinkingSection = false;
                AirshipButtonName = "Save main data";

            }
            IsBusy = false;
        }

        /// <summary>
        /// Only the Airship tab is handled; any other value leaves ShowAirshipContent unchanged.
        /// </summary>
        public void OnTabClick(string type)
        {
            if (type == IntegrationTypesEnum.Airship.ToString())
            {
                ShowAirshipContent = true;
            }
        }

        /// <summary>
        /// Inserts or updates by branch. Choosing unit 7 and then unit 9 for branch 3 leaves one
        /// entry, branch 3 with unit 9.
        /// </summary>
        public void OnDropDownChanged(long unitID, int branchID)
        {
            if (linkingData.Any(x => x.BranchID == branchID))
            {
                linkingData.FirstOrDefault(x => x.BranchID == branchID).UnitID = unitID;
            }
            else
            {
                linkingData.Add(new IntegrationBranchUnitLinking { UnitID = unitID, BranchID = branchID });
            }
        }

        /// <summary>
        /// Rebuilt on each call. Only the Airship type has rules, so any other type gives an empty
        /// list.
        /// </summary>
        private void ValidateData(int type)
        {
            InvalidFields = new ObservableCollection<string>();

            if (type == (int)IntegrationTypesEnum.Airship)
            {
                if (string.IsNullOrEmpty(AirshipData.GroupName))
                    InvalidFields.Add("Group Name is required!");

                if (string.IsNullOrEmpty(AirshipData.Token))
                    InvalidFields.Add("Token is required!");

                // Zero and negative account ids get different messages. Each check adds its own
                // entry, so several messages can appear at once.
                if (AirshipData.AccountID == 0)
                    InvalidFields.Add("Account ID is required!");

                if (AirshipData.AccountID < 0)
                    InvalidFields.Add("Account ID must be positive number only!");

                // A null or zero unit id counts as missing, and a negative one gets the separate
                // positive-number message.
                if (AirshipData.DefaultUnitID == null || AirshipData.DefaultUnitID == 0)
                    InvalidFields.Add("Unit ID is required!");

                if (AirshipData.DefaultUnitID<0)
                    InvalidFields.Add("Unit ID must be positive number only!");
            }
        }

        /// <summary>
        /// For a type other than Airship, validation passes but nothing is saved and no alert is
        /// set.
        /// </summary>
        public async Task Submit(int type)
        {
            ValidateData(type);
            if (InvalidFields.Count == 0)
            {
                if (type == (int)IntegrationTypesEnum.Airship)
                {
                    bool error = false;
                    //Edit Data
                    if (AirshipData.IntegrationDataID > 0)
                    {
                        var result = await _webConfigurationDataService.UpdateIntegrationData(AirshipData);

                        if (result != null)
                        {
                            AlertContent = "Airship Integration Data Updated Successfully";
                            ShowAlert = true;
                            AlertClass = "alert-success";
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    //Add data
                    else
                    {
                        // The system id is stamped only when adding.
                        AirshipData.SystemID = _globals.SystemID;
                        var result = await _webConfigurationDataService.AddNewIntegrationData(AirshipData);
                        // A positive new id means success. Storing it makes the next Submit take
                        // the update path and lets linking rows reference it.
                        if (result > 0)
                        {
                            AirshipData.IntegrationDataID = result;

                            AlertContent = "Airship Integration Data Added Successfully";
                            ShowAlert = true;
                            AlertClass = "alert-success";

                            // After the first save, units are loaded with the same removal entry
                            // so linking can start without reloading the page.
                            unitDataItems = await _webConfigurationDataService.GetAirShipUnits();
                            if (unitDataItems != null)
                            {
                                unitDataItems.Add(new UnitDataItem() { id = -1, name = "Remove Unit Linking", is_root = false });
                            }
                            ShowBranchUnitLinkingSection = true;
                        }
                        else
                        {
                            error = true;
                        }

                    }
                    if (error)
                    {
                        AlertContent = "Oops! Something went wrong.";
                        ShowAlert = true;
                        AlertClass = "alert-danger";
                    }
                }
            }
        }

        public async Task AddEditLinkingData()
        {
            ShowAlert = false;
            // With no dropdown changes nothing is sent, and the alert stays cleared.
            if (linkingData != null && linkingData.Count > 0)
            {
                if (AirshipData.BranchUnitLinks != null)
                {
                    // Each entry takes the LinkID of the existing link for the same branch. A
                    // branch without one gets the default value from FirstOrDefault.
                    linkingData.ForEach(x => { x.IntegrationTypeID = (int)IntegrationTypesEnum.Airship; x.IntegrationDataID = AirshipData.IntegrationDataID;
                    x.LinkID = AirshipData.BranchUnitLinks.Where(a => a.BranchID == x.BranchID).Select(f => f.LinkID).FirstOrDefault();
                    });
                }
                else
                {
                    // With no existing links, every entry is sent without a LinkID.
                    linkingData.ForEach(x => { x.IntegrationTypeID = (int)IntegrationTypesEnum.Airship; x.IntegrationDataID = AirshipData.IntegrationDataID; });

                }

                if (await _webConfigurationDataService.AddEditBranchUnitLinking(linkingData))
                {
                    // The saved links are read again, so a later save on this screen sends their
                    // LinkIDs.
                    AirshipData.BranchUnitLinks = (await _webConfigurationDataService.GetIntegrationDataBySystemID()).FirstOrDefault(i => i.IntegrationDataID == AirshipData.IntegrationDataID)?.BranchUnitLinks;
                    // Because of the ?. above, BranchUnitLinks becomes null if the saved row is
                    // not found in the reloaded list.
                    AlertContent = "Linking branchs with units Updated Successfully";
                    ShowAlert = true;
                    AlertClass = "alert-success";

                }
                else
                {
                    AlertContent = "Oops! Something went wrong.";
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                }
            }
        }
    }
}
