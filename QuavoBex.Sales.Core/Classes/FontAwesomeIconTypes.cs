namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// Icon names passed to dialogs.
    /// </summary>
    public static class FontAwesomeIconTypes
    {
        public const string WarningIcon = "fa-exclamation-triangle";
        public const string Heart = "fa-heart";
    }
}
