/*
 * Request to buy a gift card, carrying the card, the country, the payment method and the currency
 * code.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Dtos
{
    public class BuyGiftCardDto
    {
        public GiftCard GiftCard { get; set; }
        public int CountryID { get; set; }
        public PaymentMethodType PaymentMethodType { get; set; }
        public string CurrencyCode { get; set; }
    }
}
