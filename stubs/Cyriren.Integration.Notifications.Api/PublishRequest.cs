// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// body of api/v2/notifications/publish.
namespace Cyriren.Integration.Notifications.Api;

public class PublishRequest
{
    public Notification[] Notifications { get; set; }
}
