using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Builder for a regular notification whose values are computed from each message.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class NotificationOptions<T> : INotificationBuilder<T>
{
    private readonly Func<T, bool> _predicate;
    private Func<T, string>? _getTitle;
    private Func<T, string>? _getText;
    private Func<T, DateTime?>? _getActualDateTime;
    private Func<T, IEnumerable<Api.NotificationBadge>>? _getBadges;
    private Func<T, string>? _getGroupId;
    private Action<T, HiddenFields>? _fillHiddenFields;
    private Func<T, string>? _getActionUrl;
    private Func<T, bool>? _important;

    internal NotificationOptions(Func<T, bool> predicate)
    {
        _predicate = predicate;
    }

    /// <summary>
    /// Устанавливает метод для получения заголовка уведомления.
    /// </summary>
    /// <param name="getTitle">Метод для получения заголовка для уведомления.</param>
    public NotificationOptions<T> Title(Func<T, string> getTitle)
    {
        _getTitle = getTitle;
        return this;
    }

    /// <summary>
    /// Устанавливает метод для получения текста уведомления.
    /// </summary>
    /// <param name="getText">Метод для получения текста для уведомления.</param>
    public NotificationOptions<T> Text(Func<T, string> getText)
    {
        _getText = getText;
        return this;
    }

    /// <summary>
    /// Evaluated per message. When it is unset or returns false, the notification stays regular.
    /// </summary>
    public NotificationOptions<T> DisallowHide(Func<T, bool> getDisallowHide)
    {
        _important = getDisallowHide;
        return this;
    }

    /// <summary>
    /// Устанавливает дату актуальности уведомления.
    /// </summary>
    /// <param name="getActualDateTime">Дата актуальности уведомления</param>
    public NotificationOptions<T> ActualTo(Func<T, DateTime?> getActualDateTime)
    {
        _getActualDateTime = getActualDateTime;
        return this;
    }

    /// <summary>
    /// Устанавливает список значков уведомлений.
    /// </summary>
    /// <param name="getBadges">Метод для создания списка значков.</param>
    public NotificationOptions<T> Badges(Func<T, IEnumerable<NotificationBadge>> getBadges)
    {
        // The conversion is wrapped lazily. A null badge sequence from the delegate yields null
        // badges instead of throwing.
        _getBadges = getBadges is null ? null : x => getBadges(x)?.Select(b => new Notifications.Api.NotificationBadge
            { Attention = b.Attention, Text = b.Text });
        return this;
    }

    /// <summary>
    /// Устанавливает группу уведомлений.
    /// </summary>
    /// <param name="getGroupId"></param>
    public NotificationOptions<T> GroupId(Func<T, string> getGroupId)
    {
        _getGroupId = getGroupId;
        return this;
    }

    /// <summary>
    /// Устанавливает скрытые поля для уведомления.
    /// </summary>
    /// <param name="fillHiddenFields"></param>
    public NotificationOptions<T> HiddenFields(Action<T, HiddenFields> fillHiddenFields)
    {
        _fillHiddenFields = fillHiddenFields;
        return this;
    }

    /// <summary>
    /// Устанавливает ссылку для уведомления.
    /// </summary>
    /// <param name="getActionUrl">Ссылка для уведомления</param>
    public NotificationOptions<T> ActionUrl(Func<T, string> getActionUrl)
    {
        _getActionUrl = getActionUrl;
        return this;
    }


    bool INotificationBuilder<T>.CanPublish(T message)
    {
        return _predicate(message);
    }

    void INotificationBuilder<T>.Build(T message, Notification notification)
    {
        // Regular is set first and then upgraded, so a notification object that was reused never
        // keeps a stale type.
        notification.Type = NotificationType.Regular;
        if (_important != null && _important(message)) notification.Type = NotificationType.DisallowHide;
        notification.Title = _getTitle?.Invoke(message);
        notification.Text = _getText?.Invoke(message);
        notification.ActionUrl = _getActionUrl?.Invoke(message);
        // Materialized here so that the delegate's sequence runs once for each notification.
        notification.Badges = _getBadges?.Invoke(message)?.ToArray();
        notification.Group = _getGroupId?.Invoke(message);

        var hiddenFields = new HiddenFields();
        _fillHiddenFields?.Invoke(message, hiddenFields);
        notification.CustomFields = hiddenFields.ToDictionary();
        notification.EndOfActuality = _getActualDateTime?.Invoke(message);
    }
}
