using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of approvement.
/// </summary>
public class ApprovementConfiguration : ICustomConfiguration
{
}
