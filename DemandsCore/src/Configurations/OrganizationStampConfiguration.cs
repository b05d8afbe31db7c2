using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the organization stamp.
/// </summary>
public class OrganizationStampConfiguration : ICustomConfiguration
{
}
