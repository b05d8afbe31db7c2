// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's client contract):
// the calls a transport to the notification center makes.
namespace Cyriren.Integration.Notifications.Api;

public interface INotificationCenterApi
{
    Task Publish(PublishRequest request, CancellationToken cancellationToken);
    Task Subscribe(SubscribeRequest request, CancellationToken ct = default);
    Task Unsubscribe(UnsubscribeRequest request, CancellationToken ct = default);
}
