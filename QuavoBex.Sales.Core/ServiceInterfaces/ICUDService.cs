/*
 * Adds writes to IGetService: insert and update take a post DTO and return the return DTO; delete
 * takes an ID.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
	public interface ICUDService<TReturnDto, TPostDto> : IGetService<TReturnDto>
		where TReturnDto : class
		where TPostDto : class
	{
		Task<TReturnDto> Insert(TPostDto entity, bool skipValidation = false);

		Task<TReturnDto> Update(TPostDto entity);

		Task<bool> Delete(int id);
	}
}
