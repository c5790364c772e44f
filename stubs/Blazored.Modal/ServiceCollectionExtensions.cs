// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Blazored.Modal.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.Modal;

public static class ServiceCollectionExtensions
{
    /// <summary>Registers <see cref="IModalService"/> as scoped (one per app in WebAssembly).</summary>
    public static IServiceCollection AddBlazoredModal(this IServiceCollection services)
    {
        services.AddScoped<IModalService, ModalService>();
        return services;
    }
}
