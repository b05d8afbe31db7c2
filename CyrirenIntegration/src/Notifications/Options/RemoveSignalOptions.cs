/*
 * Configures notifications of type Remove for messages of type T, marked by lowercased hidden
 * fields. The predicate passed in decides CanPublish. WithHiddenField sets one name with an
 * optional per-message value and returns a RemoveItemsWithFieldOptions child for more fields.
 * WithHiddenFields adds a per-message dictionary. Build writes this level's fields, then lets the
 * child add its own fields to the same dictionary.
 */
using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Сообщает системе о необходимости отменить информирование.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class RemoveSignalOptions<T> : INotificationBuilder<T>
{
    private readonly Func<T, bool> _predicate;
    private Func<T, Tuple<string, string?>>? _getHiddenField;
    private Func<T, Dictionary<string, string>> _getHiddenFields;
    private INotificationBuilder<T>? _child;

    internal RemoveSignalOptions(Func<T, bool> predicate)
    {
        _predicate = predicate;
    }

    public RemoveItemsWithFieldOptions<T> WithHiddenField(string fieldName, Func<T, string?> getHiddenFieldValue)
    {
        _getHiddenField = x => new(fieldName, getHiddenFieldValue?.Invoke(x));
        var child = new RemoveItemsWithFieldOptions<T>();
        _child = child;
        return child;
    }

    public void WithHiddenFields(Func<T, Dictionary<string, string>> getHiddenFields)
    {
        _getHiddenFields = getHiddenFields;
    }
    
    public RemoveItemsWithFieldOptions<T> WithHiddenField(string fieldName)
    {
        _getHiddenField = x => new(fieldName, null);
        var child = new RemoveItemsWithFieldOptions<T>();
        _child = child;
        return child;
    }

    bool INotificationBuilder<T>.CanPublish(T message)
    {
        // The child's CanPublish is not consulted; only this predicate decides.
        return _predicate(message);
    }

    void INotificationBuilder<T>.Build(T message, Notification notification)
    {
        notification.Type = NotificationType.Remove;
        // CustomFields is replaced so that only fields from this chain end up on the notification.
        notification.CustomFields = new();
        notification.SupressionBehaviour = NotificationSupressionBehaviour.DirtyUnsigned;
        notification.SupressionFilter = NotificationSupressionFilter.SignedOnly;

        var field = _getHiddenField?.Invoke(message);
        // Names and values are lowercased to match HiddenFields, so Doc=AB is stored as doc=ab. An
        // empty name is skipped, and a null value stays null.
        if(field is not null && !string.IsNullOrEmpty(field.Item1)) notification.CustomFields[field.Item1.ToLower()] = field.Item2?.ToLower();

        var fields = _getHiddenFields?.Invoke(message);
        if (fields is not null)
        {
            foreach (var pair in fields)
            {
                if(!string.IsNullOrEmpty(pair.Key)) notification.CustomFields[pair.Key.ToLower()] = pair.Value?.ToLower();
            }
        }

        _child?.Build(message, notification);
    }
}
