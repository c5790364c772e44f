/*
 * Registers the ordering site's services in one call: the bound Globals as a singleton, modal
 * support, mappers, browser-backed storage, web data services, core ordering services and each
 * page's view model. Most registrations are scoped, and in a WebAssembly app one scope lasts the
 * whole visit. INavService and IDialogService resolve to the one scoped
 * OnlineOrderingNavigationService, and IAccountService resolves to the AccountService it holds.
 * That AccountService is created the first time INavService is resolved.
 */
using Blazored.Modal;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Mappers;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    /// <summary>
    /// Registers every service and view model the ordering site's pages use. One navigation
    /// service per visitor serves both navigation and dialogs, and knows the account service.
    /// </summary>
    public static class OnlineOrderingServiceRegistration
    {
        /// <summary>
        /// Returns the same collection so calls can chain; globals should already be bound from
        /// configuration, since this exact instance is shared.
        /// </summary>
        public static IServiceCollection AddOnlineOrdering(this IServiceCollection services, Globals globals)
        {
            services.AddSingleton(globals);
            services.AddBlazoredModal();
            // AutoMapper scans the assemblies containing these two profile types for mapping
            // profiles.
            services.AddAutoMapper(typeof(ConfigurationMappingProfile), typeof(OrdersMappingProfile));

            services.AddSingleton<OnlineOrderingPageRegistration>();
            services.AddScoped<SharedDataService>();
            // The browser storage is reached through IJSRuntime, which the WebAssembly host
            // supplies.
            services.AddScoped<IStorageService, BrowserStorageService>();
            services.AddScoped<ILocalStorageService, OnlineOrderingLocalStorageService>();
            services.AddScoped<IEnvironmentInfoService, OnlineOrderingEnvironmentInfoService>();
            services.AddScoped<ICacheService, WebCacheService>();
            services.AddScoped<ILoggingApiService, WebLoggingApiService>();
            services.AddScoped<IConfigurationDataService, WebConfigurationDataService>();
            services.AddScoped<IPostCodesDataService, WebPostCodesDataService>();
            services.AddScoped<IBrowserService, WebBrowserService>();
            services.AddScoped<IPhotoService, WebPhotoService>();

            // Registered under its concrete type so the factories below can fetch the one scoped
            // instance and expose it under several interfaces.
            services.AddScoped<OnlineOrderingNavigationService>();
            services.AddScoped<INavService>(sp =>
            {
                var navigation = sp.GetRequiredService<OnlineOrderingNavigationService>();
                // The navigation object is passed twice, once as navigation and once as dialog
                // service. The ??= builds the AccountService only when none is set, so later
                // INavService resolves in the scope reuse it.
                navigation.AccountService ??= new AccountService(navigation, navigation, sp.GetRequiredService<ILoggingApiService>(),
                    sp.GetRequiredService<IConfigurationDataService>(), sp.GetRequiredService<ILocalStorageService>(), globals);
                return navigation;
            });
            // A cast, not a separate registration: dialogs are served by the same navigation
            // object, and resolving throws InvalidCastException if it does not implement
            // IDialogService.
            services.AddScoped<IDialogService>(sp => (IDialogService)sp.GetRequiredService<INavService>());
            // Goes through INavService so the AccountService exists before it is read; resolving
            // only the concrete navigation type would leave the property unset.
            services.AddScoped<IAccountService>(sp => sp.GetRequiredService<INavService>().AccountService);

            services.AddScoped<IBagService, BagService>();
            services.AddScoped<ILocationService, LocationService>();
            services.AddScoped<ISalesChannelService, SalesChannelService>();
            services.AddScoped<IPostcodeLookupService, PostcodeLookupService>();
            services.AddScoped<IMenuService, MenuService>();

            // Scoped view models keep their state across pages for the visit, since the scope
            // lives as long as the app.
            services.AddScoped<BasicViewModel>();
            services.AddScoped<LocationsViewModel>();
            services.AddScoped<InformationTextPageViewModel>();
            services.AddScoped<InformationPageViewModel>();
            services.AddScoped<ProfilePageViewModel>();
            services.AddScoped<AddEditAddressPageViewModel>();
            services.AddScoped<RegistrationViewModel>();
            services.AddScoped<EditPersonalDetailsViewModel>();
            services.AddScoped<ProfileDetailsViewModel>();
            services.AddScoped<IndexTabbedPageViewModel>();
            services.AddScoped<ProductListViewModel>();
            services.AddScoped<ProductDetailsPageViewModel>();
            services.AddScoped<BagPageViewModel>();
            services.AddScoped<CheckoutPageViewModel>();
            services.AddScoped<VoucherListPopupViewModel>();
            services.AddScoped<MyOrdersPageViewModel>();
            services.AddScoped<OrderDetailsPageViewModel>();
            return services;
        }
    }
}
