// Stands in for Solo.Connect, the maker's connector library (message exchange between the maker's products), which no package registry serves.
using Microsoft.Extensions.DependencyInjection;

namespace Solo.Connect;

public static class ConnectorServiceCollectionExtensions
{
    /// <summary>Registers the connector <typeparamref name="TConnector"/> as a singleton and returns its builder.</summary>
    public static ConnectorBuilder<TConnector> AddConnector<TConnector>(this IServiceCollection services)
        where TConnector : class
    {
        var options = new ConnectorOptions<TConnector>();
        services.AddSingleton(options);
        services.AddSingleton<TConnector>();
        return new ConnectorBuilder<TConnector>(services, options);
    }
}
