/*
 * Declares one method for the physical back button that returns a bool.
 */
namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public interface IPhysicalBackButton
    {
        bool HandlePhysicalBackButton();
    }
}
