using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of web hooks.
/// </summary>
public class WebHooksConfiguration : ICustomConfiguration
{
    /// <summary>When true, web hooks are not sent.</summary>
    public bool Disabled { get; set; }
}
