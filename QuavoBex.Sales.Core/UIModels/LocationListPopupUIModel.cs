namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// Branch entry for a location popup; the ID is kept as a string here.
    /// </summary>
    public class LocationListPopupUIModel
    {
        public string BranchName { get; set; }
        public string BranchID { get; set; }
    }
}
