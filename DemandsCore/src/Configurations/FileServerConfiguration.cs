using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the file server.
/// </summary>
public class FileServerConfiguration : ICustomConfiguration
{
}
