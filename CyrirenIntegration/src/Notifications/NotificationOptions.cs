using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;
using Cyriren.Integration.Notifications.Options;

namespace Cyriren.Integration.Notifications;

/// <summary>
/// Fluent builder for a one-off notification. Each receiver gets a separate notification built from
/// the same settings.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class NotificationOptions
{
    /// <summary>
    /// A set, so a login repeated across calls still yields only one notification.
    /// </summary>
    private readonly HashSet<string> _receivers = new();
    private string _title = default!;
    private string? _text;
    private DateTime? _lastActualDate;
    private readonly List<Api.NotificationBadge> _badges = [];
    private Action<HiddenFields>? _setHiddenFields;
    private string? _url;
    private string? _groupId;
    private bool _important;

    internal NotificationOptions()
    {
    }

    /// <summary>
    /// Устанавливает логины получателей для текущего уведомления.
    /// </summary>
    /// <param name="receiversLogins">Список логинов получателей.</param>
    public NotificationOptions Recivers(params string[] receiversLogins)
    {
        // Null arrays and null entries are ignored rather than thrown on, so calls can be chained
        // without checks.
        if (receiversLogins is null) return this;

        // Receivers accumulate across calls instead of being replaced.
        _receivers.UnionWith(receiversLogins.Where(x => x is not null).ToArray());
        return this;
    }

    /// <summary>
    /// Устанавливает логины получателей для текущего уведомления.
    /// </summary>
    /// <param name="receiversLogins">Список логинов получателей.</param>
    public NotificationOptions Recivers(IEnumerable<string> receiversLogins)
    {
        if (receiversLogins is null) return this;

        _receivers.UnionWith(receiversLogins.Where(x => x is not null).ToArray());
        return this;
    }

    /// <summary>
    /// Marks the notification as one the user cannot hide.
    /// </summary>
    public NotificationOptions DisallowHide()
    {
        _important = true;
        return this;
    }

    /// <summary>
    /// Устанавливает заголовок для сообщения.
    /// </summary>
    /// <param name="title">Текст заголовка.</param>
    public NotificationOptions Title(string title)
    {
        _title = title;
        return this;
    }

    /// <summary>
    /// Устанавливает текст уведомления. 
    /// </summary>
    /// <param name="text">Текст уведомления.</param>
    public NotificationOptions Text(string text)
    {
        _text = text;
        return this;
    }

    /// <summary>
    /// Устанавливает дату актуальности уведомления.
    /// </summary>
    public NotificationOptions ActualTo(DateTime? lastActualDate)
    {
        _lastActualDate = lastActualDate;
        return this;
    }

    /// <summary>
    /// Устанавливает ссылку для перехода из уведомления.
    /// </summary>
    /// <param name="url">Ссылка для перехода из уведомления</param>
    public NotificationOptions ActionUrl(string? url)
    {
        _url = url;
        return this;
    }

    /// <summary>
    /// Устанавливает группу уведомлений.
    /// </summary>
    /// <param name="groupId"></param>
    public NotificationOptions GroupId(string? groupId)
    {
        _groupId = groupId;
        return this;
    }

    /// <summary>
    /// Устанавливает список значков уведомлений
    /// </summary>
    /// <param name="notificationBadges"></param>
    public NotificationOptions Badges(params NotificationBadge[] notificationBadges)
    {
        if (notificationBadges is null) return this;

        // Badges accumulate across calls and are copied into the wire type when added, so later
        // edits to the passed objects are not seen.
        _badges.AddRange(
            notificationBadges
                .Where(x => x is not null)
                .Select(x => new Notifications.Api.NotificationBadge { Text = x.Text, Attention = x.Attention })
        );
        return this;
    }

    /// <summary>
    /// Устанавливает список значков уведомлений
    /// </summary>
    /// <param name="notificationBadges"></param>
    public NotificationOptions Badges(IEnumerable<NotificationBadge> notificationBadges)
    {
        if (notificationBadges is null) return this;

        _badges.AddRange(
            notificationBadges
                .Where(x => x is not null)
                .Select(x => new Notifications.Api.NotificationBadge { Text = x.Text, Attention = x.Attention })
        );
        return this;
    }

    /// <summary>
    /// Устанавливает скрытые поля для уведомления.
    /// </summary>
    /// <param name="setHiddenFields"></param>
    public NotificationOptions HiddenFields(Action<HiddenFields> setHiddenFields)
    {
        // Only the last delegate is kept. It runs once per receiver.
        _setHiddenFields = setHiddenFields;
        return this;
    }

    internal IEnumerable<Notification> BuildNotifications()
    {
        // With no receivers the sequence is empty, and the caller then skips the request entirely.
        if (_receivers.Count == 0) yield break;

        foreach (var receiver in _receivers)
        {
            // A defensive skip. Null entries are already filtered when receivers are added.
            if (receiver is null) continue;

            var notification = new Notification();
            notification.ReceiverUserLogin = receiver;
            notification.Type = _important ? NotificationType.DisallowHide : NotificationType.Regular;
            notification.Title = _title;
            notification.Text = _text;
            notification.ActionUrl = _url;
            // Each notification gets its own badge array, so one notification never shares the
            // list with another.
            notification.Badges = _badges.ToArray();
            notification.Group = _groupId;

            // A new instance per receiver keeps each notification's custom-field dictionary
            // separate.
            var hiddenFields = new HiddenFields();
            _setHiddenFields?.Invoke(hiddenFields);
            notification.CustomFields = hiddenFields.ToDictionary();
            notification.EndOfActuality = _lastActualDate;
            yield return notification;
        }
    }
}
