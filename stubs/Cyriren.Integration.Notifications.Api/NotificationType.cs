// Stand-in for Cyriren.Integration.Notifications.Api (the notification center's wire contract):
// kind of a notification.
namespace Cyriren.Integration.Notifications.Api;

public enum NotificationType
{
    /// <summary>Ordinary notification the user may hide.</summary>
    Regular,
    /// <summary>Notification the user cannot hide.</summary>
    DisallowHide,
    /// <summary>Important notice with HTML content.</summary>
    Important,
    /// <summary>Withdraws earlier notifications matching the hidden fields.</summary>
    Remove
}
