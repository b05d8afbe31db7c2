using Solo.Toolbox.Configurations;

namespace Demands.Infrastructure.Cryptography;

/// <summary>
/// Settings of the digital signature checks (section "Crypto").
/// </summary>
public class CryptoConfiguration : ICustomConfiguration
{
    /// <summary>
    /// Test mode: signatures are read but their cryptography is not checked, and signatures are not
    /// sent to a timestamp server (<see cref="TestCryptoService"/>).
    /// </summary>
    public bool UseFakes { get; set; }
}
