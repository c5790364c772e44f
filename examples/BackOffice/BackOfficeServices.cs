/*
 * Assembles the back office's services for a caller that also supplies IJSRuntime and
 * NavigationManager. It registers Globals, an HttpClient, Blazored local storage and toasts,
 * security, token, cache, logging and configuration services, navigation, dialogs and
 * authentication state. Several interfaces map onto one concrete scoped instance, so they share
 * its state within a scope.
 */
using Blazored.Toast;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Web.Client.Common.Helper;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Examples.BackOffice
{
    /// <summary>
    /// Registers the services the back office's view models take, as the back office joins them.
    /// The browser's parts, IJSRuntime and NavigationManager, come from the host.
    /// </summary>
    public static class BackOfficeServices
    {
        /// <summary>
        /// Returns the same collection so calls can chain.
        /// </summary>
        public static IServiceCollection AddBackOffice(this IServiceCollection services, Globals globals)
        {
            services.AddSingleton(globals);
            // Each scope gets its own HttpClient, with no base address set here.
            services.AddScoped(s => new HttpClient());
            Blazored.LocalStorage.ServiceCollectionExtensions.AddBlazoredLocalStorage(services);
            services.AddBlazoredToast();
            services.AddScoped<ISecurityProvider, SecurityProvider>();
            services.AddScoped<ILocalStorageService, WebLocalStorageService>();
            services.AddScoped<ICacheService, WebCacheService>();
            services.AddScoped<IEnvironmentInfoService, WebEnvironmentInfoService>();
            services.AddScoped<ILoggingApiService, WebLoggingApiService>();
            services.AddScoped<BackOfficeConfigurationDataService>();
            // Both configuration interfaces resolve to one BackOfficeConfigurationDataService per
            // scope, so data loaded through one is seen through the other.
            services.AddScoped<IConfigurationDataService>(s => s.GetRequiredService<BackOfficeConfigurationDataService>());
            services.AddScoped<IWebConfigurationDataService>(s => s.GetRequiredService<BackOfficeConfigurationDataService>());
            services.AddScoped<PageRegistration>();
            services.AddScoped<WebNavigationService>();
            // Navigation interfaces share one WebNavigationService, unlike IDialogService, which
            // gets its own WebDialogService.
            services.AddScoped<INavService>(s => s.GetRequiredService<WebNavigationService>());
            services.AddScoped<IWebNavigationService>(s => s.GetRequiredService<WebNavigationService>());
            services.AddScoped<IDialogService, WebDialogService>();
            services.AddScoped<ITokenService, TokenService>();
            services.AddScoped<CustomAuthenticationStateProvider>();
            // Anything asking for AuthenticationStateProvider gets the same custom provider
            // instance as code asking for CustomAuthenticationStateProvider.
            services.AddScoped<AuthenticationStateProvider>(s => s.GetRequiredService<CustomAuthenticationStateProvider>());
            return services;
        }
    }
}
