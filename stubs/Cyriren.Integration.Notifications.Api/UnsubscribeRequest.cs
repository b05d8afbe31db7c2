// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// body of api/v2/notifications/unsubscribe.
namespace Cyriren.Integration.Notifications.Api;

public class UnsubscribeRequest
{
    public string UserLogin { get; set; }
}
