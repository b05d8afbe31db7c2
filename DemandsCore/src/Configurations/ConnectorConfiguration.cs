using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the connector to other applications.
/// </summary>
public class ConnectorConfiguration : ICustomConfiguration
{
    /// <summary>When true, a test transport is used instead of the web one.</summary>
    public bool UseFakes { get; set; }

    public string ApiHost { get; set; }

    public string WebHookUrlPath { get; set; }
}
