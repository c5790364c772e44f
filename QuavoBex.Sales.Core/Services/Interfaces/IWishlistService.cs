/*
 * Declares setting a product variant's wishlist flag with optional confirm and cancel Commands,
 * which default to null, and returns a bool.
 */
using QuavoBex.Sales.Core.Classes;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface IWishlistService : ICoreService
    {
        Task<bool> SetCustomerWishlist(int productVariantID, bool addedToWishlist, Command confirmCommand = null, Command cancelCommand = null);
    }
}
