using Demands.Common;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Jobs.Push;

/// <summary>
/// A push message to one receiver profile; with <see cref="NotifyViaExternalServices"/> it is also
/// sent through the external notification services with its title and text.
/// </summary>
public abstract class NotificationJob : Job
{
    /// <summary>Kind of the message, as the client knows it.</summary>
    public abstract string Type { get; }

    public Profile ReceiverProfile { get; set; }

    public string NotificationTitle { get; set; }

    public string NotificationText { get; set; }

    public bool NotifyViaExternalServices { get; set; }

    /// <summary>Marks a message that must reach the receiver at once.</summary>
    public bool IsCritical { get; set; }

    public DateTime CreateTime { get; set; } = SystemTime.Now;

    /// <summary>
    /// Asks for the external notification with the title and text; nothing changes without a
    /// title.
    /// </summary>
    public bool TrySetExternalNotification(string title, string subTitle, bool isCritical)
    {
        if (string.IsNullOrWhiteSpace(title))
            return false;
        NotificationTitle = title;
        NotificationText = subTitle;
        IsCritical = isCritical;
        NotifyViaExternalServices = true;
        return true;
    }
}
