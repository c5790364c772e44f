/*
 * A saved payment card whose logo file name is derived from its brand.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class PersonalDetailsPaymentItemUIModel
    {
        public int CustomerPaymentMethodID { get; set; }
        public string CardLogo => getCardLogo();
        public string CardNumber { get; set; }
        public string CardBrand { get; set; }
        public bool IsPrimaryMethod { get; set; }

        /// <summary>
        /// Returns null for a null or empty brand; otherwise it appends .png to the brand, so brand
        /// X gives X.png.
        /// </summary>
        private string getCardLogo()
        {
            if (string.IsNullOrEmpty(CardBrand))
                return null;

            return CardBrand + ".png";
        }
    }
}
