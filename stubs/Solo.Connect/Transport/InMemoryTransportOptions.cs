// Stands in for Solo.Connect (Solo.Connect.Transport), the maker's connector library, which no package registry serves.
namespace Solo.Connect.Transport;

/// <summary>
/// Settings of the in-process (test) transport of the connector <typeparamref name="TConnector"/>.
/// </summary>
public class InMemoryTransportOptions<TConnector> where TConnector : class
{
}
