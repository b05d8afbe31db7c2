// Stands in for Solo.Connect (Solo.Connect.Transport), the maker's connector library, which no package registry serves.
namespace Solo.Connect.Transport;

/// <summary>
/// Where the web transport sends packages and where it expects them back.
/// </summary>
public class WebTransportOptions
{
    /// <summary>Address of the connector service.</summary>
    public string Host { get; set; }

    /// <summary>Path of this program's web hook that the connector service posts packages to.</summary>
    public string WebHookUrlPath { get; set; }
}
