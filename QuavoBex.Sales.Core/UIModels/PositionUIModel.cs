/*
 * A map point: latitude, longitude and a title.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class PositionUIModel
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Title { get; set; }
    }
}
