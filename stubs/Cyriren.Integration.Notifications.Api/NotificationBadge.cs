// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// a badge shown on a notification.
namespace Cyriren.Integration.Notifications.Api;

public class NotificationBadge
{
    public string Text { get; set; }
    public bool Attention { get; set; }
}
