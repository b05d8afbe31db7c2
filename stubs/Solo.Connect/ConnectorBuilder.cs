// Stands in for Solo.Connect, the maker's connector library (message exchange between the maker's products), which no package registry serves.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Solo.Connect.Transport;

namespace Solo.Connect;

/// <summary>
/// Chooses how the connector <typeparamref name="TConnector"/> serialises its packages and which
/// transport carries them.
/// </summary>
public class ConnectorBuilder<TConnector> where TConnector : class
{
    private readonly ConnectorOptions<TConnector> _options;

    internal ConnectorBuilder(IServiceCollection services, ConnectorOptions<TConnector> options)
    {
        Services = services;
        _options = options;
    }

    internal IServiceCollection Services { get; }

    /// <summary>Packages travel as JSON.</summary>
    public ConnectorBuilder<TConnector> UseJsonPackageSerializer()
    {
        _options.Serializer = ConnectorSerializer.Json;
        return this;
    }

    /// <summary>Packages stay in the process (<see cref="InMemoryTransportOptions{TConnector}"/>); for tests.</summary>
    public ConnectorBuilder<TConnector> UseTestTransport()
    {
        _options.Transport = ConnectorTransport.InMemory;
        Services.TryAddSingleton<InMemoryTransportOptions<TConnector>>();
        return this;
    }

    /// <summary>Packages go to the connector service over HTTP; answers come back to the web hook.</summary>
    public ConnectorBuilder<TConnector> UseWebTransport(Action<WebTransportOptions> configure)
    {
        var web = new WebTransportOptions();
        configure(web);
        _options.Transport = ConnectorTransport.Web;
        _options.Web = web;
        return this;
    }
}
