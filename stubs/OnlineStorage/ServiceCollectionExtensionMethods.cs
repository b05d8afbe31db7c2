// Stand-in for OnlineStorage: registration of the storage client in the service container.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace OnlineStorage;

public static class ServiceCollectionExtensionMethods
{
    /// <summary>
    /// Registers <see cref="IOnlineStorage"/> (a singleton) for the application's files on the host.
    /// </summary>
    /// <param name="loggerFactory">Logs the start of the client; null takes the container's.</param>
    public static IServiceCollection AddOnlineStorage(this IServiceCollection services, string applicationName,
        string apiHost, ILoggerFactory loggerFactory = null)
    {
        services.AddSingleton(provider =>
        {
            var logger = (loggerFactory ?? provider.GetService<ILoggerFactory>())?.CreateLogger("OnlineStorage");
            logger?.LogInformation("Online storage of {Application} at {Host} (kept in process memory)", applicationName, apiHost);
            return Storage.Build(applicationName, apiHost);
        });
        return services;
    }
}
