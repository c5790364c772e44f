using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Values kept for the user between pages and visits, keyed by DataName.
    /// </summary>
    public interface ILocalStorageService
    {
        Task<T> GetData<T>(DataName dataName);
        Task SetData(DataName dataName, object value);
        Task ClearData(DataName dataName);
        Task ClearAllData();
        Task<T> GetEncryptedData<T>(DataName dataName);
    }
}
