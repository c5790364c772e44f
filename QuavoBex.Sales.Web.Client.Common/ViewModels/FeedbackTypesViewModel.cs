/*
 * Manages feedback types on one page: a list, an add/edit panel, validation and saving. InitCode
 * loads the list, the user ID and two settings that decide which behaviours can be chosen.
 * OnAddEditButtonClick opens the panel and sets FBType, which OnBehaviourSelect, Submit and the
 * EditContext share, so it must run before them. For order feedback, questionnaire entries are
 * edited beside the type and sent with it. Submit collects every validation message in
 * InvalidFields, calls the service only when none remain, then refreshes the list and sets the
 * alert fields.
 */
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class FeedbackTypesViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        

        public FeedbackTypesViewModel(INavService navService, IDialogService dialogService,
                                      ILoggingApiService loggingApiService, 
                                      IConfigurationDataService configurationDataService,
                                      ILocalStorageService localStorageService,
                                      Globals globals) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            // Kept for reading the user ID from encrypted storage in InitCode.
            _localStorageService = localStorageService;
            _globals = globals;
            
        }

        /** Properties **/
        public List<FeedbackTypes> feedbackTypes { get; set; }
        /// <summary>
        /// ShowAlert, AlertContent and AlertClass drive one alert together; AlertClass is set to
        /// alert-success or alert-danger.
        /// </summary>
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }

        public bool ShowAddEditPart { get; set; }
        public EditContext EditContext { get; set; }
        public ObservableCollection<string> InvalidFields { get; set; }

        /** Feedback Type Class Instance**/
        public FeedbackTypes FBType { get; private set; }
        /// <summary>
        /// True only while Submit awaits the add or update call.
        /// </summary>
        public bool IsAddUpdatePartBusy { get; set; }
        /// <summary>
        /// Read in InitCode and stamped as creator or modifier on saves, and passed as the updater
        /// on deletes.
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// Whether the questionnaire part is active; Submit checks and sends questions only when it
        /// is true.
        /// </summary>
        public bool IsOrderFeedback { get; set; }
        /// <summary>
        /// Set by OnBehaviourSelect when order feedback is picked and the service check returns
        /// true; it adds a validation message that stops Submit from saving.
        /// </summary>
        public bool ErrorOrderFeedback { get; set; }
        public List<FeedbackQuestionairre> fBQuetions { get; set; }
        public List<FeedbackBehaviour> feedbackBehaviours { get; set; }

        public String FbBehaviour { get; set; }
        

        protected override async Task InitCode()
        {
            IsBusy = true;
            ShowAlert = false;
            ShowAddEditPart = false;
            IsOrderFeedback = false;
            ErrorOrderFeedback = false;
            feedbackBehaviours = Enum.GetValues(typeof(FeedbackBehaviour)).Cast<FeedbackBehaviour>().ToList();
            // Seeds one blank question; OnAddEditButtonClick replaces this list whenever the panel
            // opens.
            fBQuetions = new List<FeedbackQuestionairre>() { new FeedbackQuestionairre() { SystemID = _globals.SystemID } };
            feedbackTypes = null;
            feedbackTypes = await _webConfigurationDataService.GetFeedbackTypes();
            CustomerID = await _localStorageService.GetEncryptedData<int>(DataName.UserId);


            // TryParse leaves a flag false for a missing or non-boolean setting, so "True" keeps
            // the behaviour while "yes" or null hides it.
            bool.TryParse(await _webConfigurationDataService.GetSettingsValueBySystemId(SettingNameEnum.ShowGeneralFeedback.ToString()), out bool ShowGeneralFeedback);
            bool.TryParse(await _webConfigurationDataService.GetSettingsValueBySystemId(SettingNameEnum.ShowOrderFeedback.ToString()), out bool ShowOrderFeedback);

            // Rebuilds from the full enum rather than filtering, which gives the same result
            // because nothing has been removed yet.
            if (!ShowGeneralFeedback)
                feedbackBehaviours = Enum.GetValues(typeof(FeedbackBehaviour)).Cast<FeedbackBehaviour>().Where(item => item != FeedbackBehaviour.GeneralFeedback).ToList();

            // Filters the current list, so with both settings off both behaviours are gone.
            if (!ShowOrderFeedback)
                feedbackBehaviours = feedbackBehaviours.Where(item => item != FeedbackBehaviour.OrderFeedback).ToList();

            IsBusy = false;
        }

        /// <summary>
        /// Takes the enum name picked in the view; Enum.Parse throws ArgumentException for a name
        /// that is not a FeedbackBehaviour member. Both flags are cleared first, so picking any
        /// behaviour other than order feedback turns the questionnaire off.
        /// </summary>
        public async Task OnBehaviourSelect(string behaviour)
        {
            ErrorOrderFeedback = false;
            IsOrderFeedback = false;

            FbBehaviour = behaviour;
            // FBType must already be set by OnAddEditButtonClick.
            FBType.FeedbackBehaiourID = (int)Enum.Parse(typeof(FeedbackBehaviour), behaviour);

            if (behaviour == FeedbackBehaviour.OrderFeedback.ToString())
            {
                // A true result marks the choice as an error instead of enabling questions; false
                // opens the questionnaire.
                if (await _webConfigurationDataService.OrderFeedbackTypeCheck((int)Enum.Parse(typeof(FeedbackBehaviour), behaviour)))
                {
                    ErrorOrderFeedback = true;
                    IsOrderFeedback = false;
                }
                else
                {
                    IsOrderFeedback = true;
                    ErrorOrderFeedback = false;
                }
            }
        }

        /// <summary>
        /// A TypeID above zero loads that type for editing, zero or less starts a blank one.
        /// InvalidFields and the question list are reset on each call so nothing carries over from
        /// the last time the panel was open.
        /// </summary>
        public async Task OnAddEditButtonClick(int TypeID = 0) 
        {
            ShowAddEditPart = true;
            InvalidFields = new ObservableCollection<string>();
            fBQuetions = new List<FeedbackQuestionairre>();

            IsOrderFeedback = false;

            //Update
            if (TypeID > 0)
            {
                FBType = await _webConfigurationDataService.GetFeedbackTypeByID(TypeID);
                // Maps the stored behaviour number back to its enum name for the dropdown; a
                // number with no matching member gives null.
                FbBehaviour = Enum.GetName(typeof(FeedbackBehaviour), FBType.FeedbackBehaiourID);
                // An edited type shows the questionnaire only when it already has saved questions.
                if (FBType.FeedbackQuestionairres != null && FBType.FeedbackQuestionairres.Count > 0)
                {
                    IsOrderFeedback = true;
                    fBQuetions = FBType.FeedbackQuestionairres.ToList();
                }

                EditContext = new EditContext(FBType);
            }
            else
            {
                //Add
                FbBehaviour = "";
                // A fresh instance, so the EditContext below is bound to an empty form.
                FBType = new FeedbackTypes();
                EditContext = new EditContext(FBType);
            }
        }

        /// <summary>
        /// Every check runs and all failures are listed, not just the first, before anything is
        /// saved.
        /// </summary>
        public async Task Submit()
        {
            InvalidFields = new ObservableCollection<string>();

            // Null and zero both count as no behaviour chosen.
            if (FBType.FeedbackBehaiourID == null || FBType.FeedbackBehaiourID == 0)
                InvalidFields.Add("Feedback Behaiour is required!");

            // ErrorOrderFeedback is set when order feedback is chosen while such a type exists.
            if (ErrorOrderFeedback)
                InvalidFields.Add("Order feedback type already exists!");

            if (string.IsNullOrEmpty(FBType.FeedbackType))
                InvalidFields.Add("Feedback Type is required!");

            if (!string.IsNullOrEmpty(FBType.EmailTo))
            {
                var emailList = FBType.EmailTo.Split(';').ToList();
                var regx = new Regex(@"^([\w_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$");

                foreach (var email in emailList)
                {
                    if (!regx.IsMatch(email.Trim()))
                        InvalidFields.Add(email + " is Invalid email address!");
                }
            }
            else
            {
                InvalidFields.Add("Feedback Email is required!");
            }
            if (IsOrderFeedback)
            {
                // Null or zero minutes both count as missing.
                if (FBType.SendEmailMins == null || FBType.SendEmailMins == 0)
                    InvalidFields.Add("You have to enter when Order feedback will be sent to users.");

                if (fBQuetions.Count == 0)
                    InvalidFields.Add("Feedback Quetions is required!");

                // One blank question fails the whole list.
                if (fBQuetions.Any(x => string.IsNullOrEmpty(x.Question)))
                    InvalidFields.Add("Quewstionairres are required!.");
            }
            

            if (InvalidFields.Count == 0)
            {
                IsAddUpdatePartBusy = true;
                bool error = false;

                // A positive ID means the type was loaded by GetFeedbackTypeByID, so this is an
                // update.
                if (FBType.FeedbackTypeID > 0)
                {
                    FBType.ModifiedBy = CustomerID;

                    //To Save questions
                    fBQuetions.Where(f => f.QuestionairreID == 0).ToList().ForEach(s => { s.Createddatetime = DateTime.Now; s.Deleted = false; s.SystemID = _globals.SystemID; s.CreatedBy = CustomerID; s.FeedbackTypeID = FBType.FeedbackTypeID; });
                    // Saved questions, with positive IDs, get modification fields, while new ones
                    // above get creation fields and the parent type's ID.
                    fBQuetions.Where(f => f.QuestionairreID > 0).ToList().ForEach(s => { s.Modifieddatetime = DateTime.Now; s.Deleted = false; s.SystemID = _globals.SystemID; s.ModifiedBy = CustomerID; });
                    // With the questionnaire off, an empty list is sent in place of the edited
                    // questions.
                    FBType.FeedbackQuestionairres = IsOrderFeedback ? fBQuetions : new List<FeedbackQuestionairre>();

                    // A null result signals a failed update, while adding reports a bool.
                    if (await _webConfigurationDataService.UpdateFeedbackType(FBType) != null) 
                    {
                        AlertContent = "Feedback Type Updated Successfully";
                        ShowAlert = true;
                        AlertClass = "alert-success";

                        ShowAddEditPart = false;

                        // Reloads the whole list so the table shows the saved values.
                        feedbackTypes = await _webConfigurationDataService.GetFeedbackTypes();
                    }

                    else
                    {
                        error = true;
                    }

                }

                //Add
                else
                {
                    FBType.Deleted = false;
                    FBType.SystemID = _globals.SystemID;
                    FBType.CreatedBy = CustomerID;
                    // Every question is stamped as new, since an added type has none saved yet.
                    fBQuetions.ForEach(s => { s.Createddatetime = DateTime.Now; s.Deleted = false; s.SystemID = _globals.SystemID; s.CreatedBy = CustomerID; });
                    FBType.FeedbackQuestionairres = IsOrderFeedback ? fBQuetions : new List<FeedbackQuestionairre>();

                    //Add New FeedbackType
                    if (await _webConfigurationDataService.AddNewFeedbackType(FBType)) 
                    {
                        AlertContent = "Feedback Type Added Successfully";
                        ShowAlert = true;
                        AlertClass = "alert-success";

                        ShowAddEditPart = false;

                        feedbackTypes = await _webConfigurationDataService.GetFeedbackTypes();
                    }

                    else
                    {
                        error = true;
                    }
                }

                // error is set only when the service call reports failure; validation failures
                // never reach this point.
                if (error)
                {
                    AlertContent = "Oops! Something went wrong.";
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                }

                IsAddUpdatePartBusy = false;
            }
        }

        /// <summary>
        /// Deletes Feedback Type
        /// </summary>
        public async Task Delete(int TypeID)
        {
            var lastUpdatedBy = CustomerID;
            var IsSuccess = await _webConfigurationDataService.DeleteFeedbackType(TypeID, lastUpdatedBy);

            // On success the row is removed locally instead of reloading; SingleOrDefault throws
            // if two rows share the TypeID.
            if (IsSuccess)
                feedbackTypes.Remove(feedbackTypes.SingleOrDefault(x => x.FeedbackTypeID == TypeID));
            else 
            {
                AlertContent = "Oops! Something went wrong.";
                ShowAlert = true;
                AlertClass = "alert-danger";
            }
        }

        public void OnCloseClick() 
        {
            ShowAddEditPart = false;
        }
        /// <summary>
        /// A question with no saved ID exists only in the list; a saved one stays listed if its
        /// delete fails.
        /// </summary>
        public async Task RemoveQuestion(FeedbackQuestionairre fBQuestion)
        {
            //Saved questions are deleted in the db before being removed from the list.
            if (fBQuestion.QuestionairreID > 0)
            {
                var lastUpdatedBy = CustomerID;
                var IsSuccess = await _webConfigurationDataService.DeleteOrderFeedbackQuestion(fBQuestion.QuestionairreID, lastUpdatedBy);

                if (IsSuccess)
                    fBQuetions.Remove(fBQuestion);
                else
                {
                    AlertContent = "Oops! Something went wrong.";
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                }
            }
            else
                fBQuetions.Remove(fBQuestion);
        }
        public void AddQuestion()
        {
            // New questions carry the current SystemID, and Submit fills in the other creation
            // fields.
            fBQuetions.Add(new FeedbackQuestionairre() { SystemID = _globals.SystemID });
        }

    }
}
