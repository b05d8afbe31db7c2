// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// how a Remove notification treats the notifications it matches. None is the value of every
// notification that withdraws nothing.
namespace Cyriren.Integration.Notifications.Api;

public enum NotificationSupressionBehaviour
{
    None,
    DirtyUnsigned
}
