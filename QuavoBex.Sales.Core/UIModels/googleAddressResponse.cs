namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// A geocoding reply; its results are the addresses found.
    /// </summary>
    public class googleAddressResponse
    {
        public class Result
        {
            public string formatted_address { get; set; }
        }
    }
}
