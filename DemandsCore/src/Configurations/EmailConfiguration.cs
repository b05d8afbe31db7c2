using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of outgoing mail.
/// </summary>
public class EmailConfiguration : ICustomConfiguration
{
    public string From { get; set; }

    public string Host { get; set; }

    public int Port { get; set; } = 25;

    public bool EnableSsl { get; set; }

    /// <summary>No credentials are sent when empty.</summary>
    public string UserName { get; set; }

    public string Password { get; set; }

    public string Domain { get; set; }

    /// <summary>When set, mail is written to this folder instead of being sent through <see cref="Host"/>.</summary>
    public string PickupDirectoryLocation { get; set; }

    /// <summary>When not empty, mail goes only to these addresses.</summary>
    public List<string> WhiteList { get; set; } = new();
}
