using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of sensitive information.
/// </summary>
public class SensitiveInformationConfiguration : ICustomConfiguration
{
}
