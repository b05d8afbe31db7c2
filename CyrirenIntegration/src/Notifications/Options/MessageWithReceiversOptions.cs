using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Настройки события с получателями.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class MessageWithReceiversOptions<T> : INotificationBuilder<T>
{
    /// <summary>
    /// Holds the chosen action. Each method below replaces any previously chosen action, so only
    /// the last call takes effect.
    /// </summary>
    private INotificationBuilder<T>? _child;

    internal MessageWithReceiversOptions()
    {
    }

    /// <summary>
    /// Сообщает системе о необходимости отменить информирование.
    /// </summary>
    /// <param name="predicate">Условие отбора уведомлений для дальнейшей обработки.</param>
    public RemoveSignalOptions<T> RemoveAllNotifications(Func<T, bool> predicate)
    {
        var child = new RemoveSignalOptions<T>(predicate);
        _child = child;
        return child;
    }

    /// <summary>
    /// Сообщает системе о необходимости отменить информирование.
    /// </summary>
    public RemoveSignalOptions<T> RemoveAllNotifications()
    {
        // The unconditional form withdraws for every message of the type.
        var child = new RemoveSignalOptions<T>(_ => true);
        _child = child;
        return child;
    }

    /// <summary>
    /// Публиковать значимое уведомление.
    /// </summary>
    public ImportantNoticeOptions<T> SendImportantNotice()
    {
        var child = new ImportantNoticeOptions<T>(_ => true);
        _child = child;
        return child;
    }

    /// <summary>
    /// Публиковать значимое уведомление согласно отбору.
    /// </summary>
    /// <param name="predicate">Условие отбора для публикации значимого уведомления.</param>
    public ImportantNoticeOptions<T> SendImportantNoticeIf(Func<T, bool> predicate)
    {
        var child = new ImportantNoticeOptions<T>(predicate);
        _child = child;
        return child;
    }

    /// <summary>
    /// Публиковать обычное уведомление.
    /// </summary>
    public NotificationOptions<T> SendNotification()
    {
        var child = new NotificationOptions<T>(_ => true);
        _child = child;
        return child;
    }

    /// <summary>
    /// Публиковать обычное уведомление согласно отбору.
    /// </summary>
    /// <param name="predicate">Условие отбора для публикации обычного уведомления.</param>
    public NotificationOptions<T> SendNotificationIf(Func<T, bool> predicate)
    {
        var child = new NotificationOptions<T>(predicate);
        _child = child;
        return child;
    }

    /// <summary>
    /// With no action chosen, nothing is published for the message.
    /// </summary>
    bool INotificationBuilder<T>.CanPublish(T message)
    {
        if (_child is null) return false;
        return _child.CanPublish(message);
    }

    /// <summary>
    /// The early return matches CanPublish, which already prevents building when no action is
    /// chosen.
    /// </summary>
    void INotificationBuilder<T>.Build(T message, Notification notification)
    {
        if (_child is null) return;
        _child.Build(message, notification);
    }
}
