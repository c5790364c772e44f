/*
 * Stores, reads and removes an AuthResponse in browser local storage under one fixed key. All
 * three methods therefore act on the same single entry.
 */
namespace QuavoBex.Sales.Web.Client.Common.Services
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components.Authorization;
    using Blazored.LocalStorage;
    using QuavoBex.Sales.Core.Classes;

    public class TokenService : ITokenService
    {
        private readonly Blazored.LocalStorage.ILocalStorageService localStorageService;

        public TokenService(Blazored.LocalStorage.ILocalStorageService localStorageService)
        {
            this.localStorageService = localStorageService;
        }

        /// <summary>
        /// Writing under the same key replaces any token stored before.
        /// </summary>
        public async Task SetToken(AuthResponse tokenDTO)
        {
            await localStorageService.SetItemAsync("AuthToken", tokenDTO);
        }

        public async Task<AuthResponse> GetToken()
        {
            return await localStorageService.GetItemAsync<AuthResponse>("AuthToken");
        }

        public async Task RemoveToken()
        {
            await localStorageService.RemoveItemAsync("AuthToken");
        }
    }
}
