namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// Names of the system settings read from the backend.
    /// </summary>
    public enum SettingNameEnum
    {
        ShowAllergyPopup,
        HideLandingPage,
        MessageTemplateImageFileName,
        UserFeedbackGeneral,
        UserFeedbackPostOrder,
        ShowGeneralFeedback,
        ShowOrderFeedback,
    }
}
