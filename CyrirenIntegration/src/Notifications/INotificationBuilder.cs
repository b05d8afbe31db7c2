/*
 * Checks whether a typed message can be published, then fills a supplied notification from it.
 */
namespace Cyriren.Integration.Notifications;

internal interface INotificationBuilder<T>
{
    bool CanPublish(T message);

    void Build(T message, Api.Notification notification);
}
