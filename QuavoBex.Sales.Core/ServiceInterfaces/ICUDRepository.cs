/*
 * Repository contract adding insert, update and delete by int ID to IGetRepository's reads.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public interface ICUDRepository<T> : IGetRepository<T> where T : class
	{
		Task<T> Insert(T entity);

		Task<T> Update(T entity);

		Task<bool> Delete(int id);
	}
}
