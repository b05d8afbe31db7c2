using Microsoft.Extensions.DependencyInjection;

namespace Demands.Common;

public static class ModuleExtensions
{
    /// <summary>
    /// Lets every module register its services, in the order given.
    /// </summary>
    public static IServiceCollection AddModules(this IServiceCollection services, params IModule[] modules)
    {
        ArgumentNullException.ThrowIfNull(services);
        if (modules == null)
            return services;

        foreach (var module in modules)
            module?.RegisterServices(services);

        return services;
    }
}
