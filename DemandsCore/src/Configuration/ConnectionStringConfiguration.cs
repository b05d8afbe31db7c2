namespace Demands.Core.Configuration;

/// <summary>
/// A connection string together with the name of the provider it is meant for ("sqlserver", "postgresql", "inmemory").
/// </summary>
public class ConnectionStringConfiguration
{
    public string Provider { get; set; }

    public string ConnectionString { get; set; }

    /// <summary>Whether <see cref="Provider"/> is the given one; names are compared ignoring case.</summary>
    public bool ProviderIs(string provider) => string.Equals(Provider, provider, StringComparison.OrdinalIgnoreCase);
}
