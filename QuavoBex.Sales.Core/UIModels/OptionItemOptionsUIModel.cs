namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// The heading of an option's customisation popup.
    /// </summary>
    public class OptionItemOptionsUIModel
    {
        public string ItemName { get; set; }
    }
}
