using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Сообщает системе о необходимости отменить информирование с помощью указанного имени и значения поля. 
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class RemoveItemsWithFieldOptions<T> : INotificationBuilder<T>
{
    /// <summary>
    /// One link of a chain of extra filter fields. Each AndHiddenField call appends a new link and
    /// returns it.
    /// </summary>
    private Func<T, Tuple<string, string?>>? _getHiddenField;
    private INotificationBuilder<T>? _child;

    internal RemoveItemsWithFieldOptions()
    {
    }

    /// <summary>
    /// Подавляет сообщения с определенным именем и значением поля.
    /// </summary>
    public RemoveItemsWithFieldOptions<T> AndHiddenField(string fieldName, Func<T, string?> getHiddenFieldValue)
    {
        _getHiddenField = x => new(fieldName, getHiddenFieldValue?.Invoke(x));
        var child = new RemoveItemsWithFieldOptions<T>();
        _child = child;
        return child;
    }

    /// <summary>
    /// Подавляет сообщения с определенным именем и значением поля.
    /// </summary>
    public RemoveItemsWithFieldOptions<T> AndHiddenField(string fieldName)
    {
        _getHiddenField = x => new(fieldName, null);
        var child = new RemoveItemsWithFieldOptions<T>();
        _child = child;
        return child;
    }

    bool INotificationBuilder<T>.CanPublish(T message)
    {
        // The last link always allows publishing. The decision rests on RemoveSignalOptions'
        // predicate.
        if (_child is null) return true;
        return _child.CanPublish(message);
    }

    /// <summary>
    /// Relies on CustomFields already being created by RemoveSignalOptions.Build, which runs before
    /// this.
    /// </summary>
    void INotificationBuilder<T>.Build(T message, Notification notification)
    {
        var field = _getHiddenField?.Invoke(message);
        // Names and values are lower-cased the same way as everywhere else. An empty name is
        // skipped.
        if(field is not null && !string.IsNullOrEmpty(field.Item1)) notification.CustomFields[field.Item1.ToLower()] = field.Item2?.ToLower();
        _child?.Build(message, notification);
    }
}
