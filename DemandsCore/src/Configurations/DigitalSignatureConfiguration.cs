using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of digital signatures.
/// </summary>
public class DigitalSignatureConfiguration : ICustomConfiguration
{
    /// <summary>Address of the time-stamp (TSP) server used to upgrade signatures.</summary>
    public string TSPServer { get; set; }

    /// <summary>When true, signatures and certificates are accepted without validation.</summary>
    public bool DisableValidation { get; set; }

    /// <summary>When true, the crypto provider of the client is replaced by a test one.</summary>
    public bool UseFakes { get; set; }
}
