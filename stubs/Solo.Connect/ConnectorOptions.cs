// Stands in for Solo.Connect, the maker's connector library (message exchange between the maker's products), which no package registry serves.
using Solo.Connect.Transport;

namespace Solo.Connect;

internal enum ConnectorSerializer
{
    None,
    Json
}

internal enum ConnectorTransport
{
    None,
    InMemory,
    Web
}

/// <summary>
/// What the builder chose for the connector <typeparamref name="TConnector"/>.
/// </summary>
internal sealed class ConnectorOptions<TConnector> where TConnector : class
{
    public ConnectorSerializer Serializer { get; set; }

    public ConnectorTransport Transport { get; set; }

    public WebTransportOptions Web { get; set; }
}
