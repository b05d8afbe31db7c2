/*
 * Fluent settings for an important notice built from a message of type T. Each setter stores a
 * per-message function and returns the same instance for chaining. The predicate given at
 * construction decides through CanPublish whether a message produces a notice. Build then fills
 * the title, HTML text, link, end of actuality and hidden fields by calling whichever functions
 * were set.
 */
using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ImportantNoticeOptions<T> : INotificationBuilder<T>
{
    private readonly Func<T, bool> _predicate;
    private Func<T, string?>? _getTitle;
    private Func<T, string?>? _getHtmlContent;
    private Func<T, DateTime?>? _getActualDateTime;
    private Func<T, string?>? _getActionUrl;
    private Action<T, HiddenFields>? _fillHiddenFields;

    internal ImportantNoticeOptions(Func<T, bool> predicate)
    {
        _predicate = predicate;
    }

    /// <summary>
    /// Устанавливает заголовок значимого сообщения.
    /// </summary>
    /// <param name="getTitle"></param>
    public ImportantNoticeOptions<T> Title(Func<T, string> getTitle)
    {
        _getTitle = getTitle;
        return this;
    }

    /// <summary>
    /// Устанавливает контент значимого сообщения.
    /// </summary>
    /// <param name="getHtmlContent"></param>
    public ImportantNoticeOptions<T> HtmlContent(Func<T, string?> getHtmlContent)
    {
        _getHtmlContent = getHtmlContent;
        return this;
    }

    /// <summary>
    /// Устанавливает дату актуальности уведомления.
    /// </summary>
    /// <param name="getActualDateTime">Дата актуальности уведомления</param>
    public ImportantNoticeOptions<T> ActualTo(Func<T, DateTime?> getActualDateTime)
    {
        _getActualDateTime = getActualDateTime;
        return this;
    }

    /// <summary>
    /// Устанавливает контект ссылки значимого сообщения.
    /// </summary>
    /// <param name="getActionUrl"></param>
    public ImportantNoticeOptions<T> ActionUrl(Func<T, string?> getActionUrl)
    {
        _getActionUrl = getActionUrl;
        return this;
    }

    public ImportantNoticeOptions<T> HiddenFields(Action<T, HiddenFields> fillHiddenFields)
    {
        _fillHiddenFields = fillHiddenFields;
        return this;
    }

    bool INotificationBuilder<T>.CanPublish(T message)
    {
        // Only the predicate decides. An unset title or unset content does not stop publication.
        return _predicate(message);
    }

    void INotificationBuilder<T>.Build(T message, Notification notification)
    {
        // The type is fixed to Important, whatever else was configured.
        notification.Type = NotificationType.Important;
        // A function that was never set leaves its field null instead of keeping an earlier value.
        notification.Title = _getTitle?.Invoke(message);
        notification.Text = _getHtmlContent?.Invoke(message);
        notification.ActionUrl = _getActionUrl?.Invoke(message);
        notification.EndOfActuality = _getActualDateTime?.Invoke(message);

        // A fresh HiddenFields on every call keeps notifications for different receivers from
        // sharing one dictionary. Its indexer lowercases both keys and values.
        var hiddenFields = new HiddenFields();
        _fillHiddenFields?.Invoke(message, hiddenFields);
        notification.CustomFields = hiddenFields.ToDictionary();
    }
}
