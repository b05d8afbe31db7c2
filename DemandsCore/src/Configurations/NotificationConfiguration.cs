using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of external notifications.
/// </summary>
public class NotificationConfiguration : ICustomConfiguration
{
    /// <summary>Names of the notification services in use.</summary>
    public List<string> Providers { get; set; } = new();

    public string IntegrationCenterApiHost { get; set; }

    /// <summary>Key the notification center knows the program by; none when not set.</summary>
    public Guid? ApiKey { get; set; }

    /// <summary>When true, the notification center is not called.</summary>
    public bool Disabled { get; set; }

    /// <summary>When true, every notification goes to the test login instead of its receiver.</summary>
    public bool SendAllToYourself { get; set; }
}
