/*
 * Enumerates storage kinds with explicit values 0 to 5, so reordering members keeps their numbers.
 */
namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public enum Storage
    {
        SessionStorage = 0,
        LocalStorage = 1,
        Database = 2,
        Api = 3,
        Default = 4,
        LoggedInUser = 5,
    }
}
