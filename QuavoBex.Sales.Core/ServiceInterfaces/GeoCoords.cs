using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// A position and whether it could be found.
    /// </summary>
    public class GeoCoords
    {
        public GeoCoordResult Result { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
