/*
 * Groups a customer's ID, email, optional loyalty points, coffee stamp count and QR URL in one
 * object.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class CustomerLoyaltySchemeIdentification
    {
        public int CustomerID { get; set; }
        public string Email { get; set; }
        public decimal? LoyaltyPoints { get; set; }
        public int CoffeeStamps { get; set; }
        public string QrUrl { get; set; }
    }
}
