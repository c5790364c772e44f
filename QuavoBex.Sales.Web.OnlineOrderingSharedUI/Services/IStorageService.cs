/*
 * Reads, writes and clears stored values, each keyed by a DataName and directed to a chosen
 * Storage type.
 */
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services

{

    public interface IStorageService

    {

        public Task<T> GetData<T>(DataName dataName, Storage storageType);

        public Task SetData(DataName dataName, object value, Storage storageType);

        public Task ClearData(DataName dataName, Storage storageType);

    }

}
