/*
 * Declares navigation to a product page or to a menu item page by integer ID.
 */
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public interface IProductService
    {
        Task NavigateToProductPage(int productID);
        Task NavigateToMenuItemPage(int menuItemID);
    }
}
