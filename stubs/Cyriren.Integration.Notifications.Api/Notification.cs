// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// one notification as it is posted to api/v2/notifications/publish.
namespace Cyriren.Integration.Notifications.Api;

public class Notification
{
    public string ApplicationName { get; set; }
    public string ReceiverUserLogin { get; set; }
    public NotificationType Type { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public string ActionUrl { get; set; }
    public NotificationBadge[] Badges { get; set; }
    public string Group { get; set; }

    /// <summary>
    /// Hidden fields, lower-cased by the sender; a Remove notification withdraws earlier ones
    /// carrying the same fields.
    /// </summary>
    public Dictionary<string, string> CustomFields { get; set; }

    public DateTime? EndOfActuality { get; set; }
    public NotificationSupressionBehaviour SupressionBehaviour { get; set; }
    public NotificationSupressionFilter SupressionFilter { get; set; }
}
