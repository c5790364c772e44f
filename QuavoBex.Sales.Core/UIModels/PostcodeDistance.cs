/*
 * Pairs a postcode with a distance value; no unit is stated here.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class PostcodeDistance
    {
        public string Postcode { get; set; }

        public double Distance { get; set; }
    }
}
