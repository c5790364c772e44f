namespace QuavoBex.Sales.Core.UIModels
{
    public class InformationItemUIModel
    {
        public string InfoTitle { get; set; }

        public string InfoDescription { get; set; }
    }
}
