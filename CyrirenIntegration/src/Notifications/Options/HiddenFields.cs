using System.ComponentModel;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Поля используемы для отбора уведомлений
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class HiddenFields
{
    /// <summary>
    /// Keys and values are stored in lower case, so matching is case-insensitive from the sender's
    /// side.
    /// </summary>
    Dictionary<string, string?> _items = new();

    internal HiddenFields()
    {
    }

    /// <summary>
    /// Устанавливает и именованое поле уведомлений.
    /// WriteOnly
    /// </summary>
    /// <param name="fieldName">Имя поля, для того чтобы можно было удалить позже, например.</param>
    public string this[string fieldName]
    {
        set
        {
            // Blank names are dropped silently. Setting the same name again overwrites the value,
            // so the last write wins.
            if (string.IsNullOrWhiteSpace(fieldName)) return;
            _items[fieldName.ToLower()] = value?.ToLower();
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy. Callers create a fresh HiddenFields for every
    /// notification.
    /// </summary>
    internal Dictionary<string, string?> ToDictionary() => _items;
}
