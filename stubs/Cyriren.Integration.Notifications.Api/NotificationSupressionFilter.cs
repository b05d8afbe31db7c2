// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// which notifications a Remove notification matches. None is the value of every notification that
// withdraws nothing.
namespace Cyriren.Integration.Notifications.Api;

public enum NotificationSupressionFilter
{
    None,
    SignedOnly
}
