// Stand-in for Cyriren.Mdm: registration of the master-data client and of entity type resolvers.
using Cyriren.Mdm.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Mdm;

public static class MdmServiceCollectionExtensions
{
    public static IServiceCollection AddMdmClient(this IServiceCollection services, string applicationName, Action<MdmClientOptions> configure)
    {
        var options = new MdmClientOptions { ApplicationName = applicationName };
        configure?.Invoke(options);
        services.AddSingleton(options);
        services.AddSingleton<IMdmClient>(x => new MdmClient(x, options, x.GetServices<IMdmEntityTypeResolver>()));
        return services;
    }

    public static IServiceCollection AddMdmEntityTypeResolver<T>(this IServiceCollection services)
        where T : class, IMdmEntityTypeResolver
    {
        services.AddSingleton<IMdmEntityTypeResolver, T>();
        return services;
    }
}
