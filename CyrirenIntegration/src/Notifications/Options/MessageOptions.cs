/*
 * Root of a fluent setup that turns messages of type T into one notification per receiver.
 * SetReceiver or SetReceivers stores how to get logins and creates the child options that decide
 * whether and how to build; a later call replaces an earlier one. Build checks the type, the child
 * and CanPublish, then yields one notification per non-null login, filled in by the child.
 */
using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Настройки для событий
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class MessageOptions<T> : INotificationsBuilder
{
    private Func<T, IEnumerable<string?>>? _getReceivers = null!;
    private INotificationBuilder<T>? _child;

    internal MessageOptions()
    {
    }

    /// <summary>
    /// Устанавливает получателя уведомления.
    /// </summary>
    /// <param name="getReceiver">Логин получателя уведомления.</param>
    public MessageWithReceiversOptions<T> SetReceiver(Func<T, string?> getReceiver)
    {
        // A single receiver is wrapped in a one-item array. A null getReceiver yields one null
        // entry, which Build skips.
        _getReceivers = x => new[] { getReceiver?.Invoke(x) };
        var messageOptions = new MessageWithReceiversOptions<T>();
        _child = messageOptions;
        return messageOptions;
    }

    /// <summary>
    /// Устанавливает получателей уведомления.
    /// </summary>
    /// <param name="getReceivers">Методы для получения логинов получателей уведомлений</param>
    public MessageWithReceiversOptions<T> SetReceivers(Func<T, IEnumerable<string?>> getReceivers)
    {
        _getReceivers = getReceivers;
        var messageOptions = new MessageWithReceiversOptions<T>();
        _child = messageOptions;
        return messageOptions;
    }

    IEnumerable<Notification> INotificationsBuilder.Build(object? message)
    {
        if (message is not T messageOfT) yield break;
        if (_child is null) yield break;
        if (!_child.CanPublish(messageOfT)) yield break;
        // Because this is an iterator, the receivers function and the child run only when the
        // result is enumerated, and again on each enumeration.
        var receivers = _getReceivers?.Invoke(messageOfT);

        if (receivers is null) yield break;
        foreach (var receiver in receivers)
        {
            if (receiver is null) continue;

            var notification = new Notification();
            notification.ReceiverUserLogin = receiver;

            _child.Build(messageOfT, notification);
            yield return notification;
        }
    }
}
