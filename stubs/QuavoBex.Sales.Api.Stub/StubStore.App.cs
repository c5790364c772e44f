// Stand-in for the product's backend REST API: the tables behind the customer app's own calls.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        /// <summary>
        /// Each branch's best-selling product variants, in the order they are shown.
        /// </summary>
        public List<BestSellerProducts> BestSellerProducts { get; set; } = new List<BestSellerProducts>();

        /// <summary>
        /// The nutrients of product variants.
        /// </summary>
        public List<P_ProductVariantNutritionalItems> ProductVariantNutritionalItems { get; set; } = new List<P_ProductVariantNutritionalItems>();

        /// <summary>
        /// The codes a branch hands out (as QR codes) that take the service charge off a bag.
        /// </summary>
        public List<ServiceChargeDiscountCode> ServiceChargeDiscountCodes { get; set; } = new List<ServiceChargeDiscountCode>();

        /// <summary>
        /// The product variants customers keep on their wishlist.
        /// </summary>
        public List<CustomerWishlist> CustomerWishlists { get; set; } = new List<CustomerWishlist>();
    }

    public class ServiceChargeDiscountCode
    {
        public int SystemID { get; set; }
        public int BranchID { get; set; }
        public string Code { get; set; }
    }
}
