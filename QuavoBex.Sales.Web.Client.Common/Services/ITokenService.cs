/*
 * Asynchronous contract for reading, storing and removing the AuthResponse token.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public interface ITokenService
    {
        Task<AuthResponse> GetToken();
        Task RemoveToken();
        Task SetToken(AuthResponse tokenDTO);
    }
}
