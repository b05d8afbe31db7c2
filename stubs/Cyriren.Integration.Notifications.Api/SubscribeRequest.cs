// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// body of api/v2/notifications/subscribe, linking a user's login to an agent instance.
namespace Cyriren.Integration.Notifications.Api;

public class SubscribeRequest
{
    public string UserLogin { get; set; }
    public string AgentInstanceId { get; set; }
}
