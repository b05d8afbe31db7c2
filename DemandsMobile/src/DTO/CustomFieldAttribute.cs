using System;

namespace Demands.Mobile.DTO;

/// <summary>
/// Атрибут кастомного поля.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class CustomFieldAttribute : Attribute
{
    /// <summary>
    /// Key is stored as given, with no check, so the caller chooses which of the formats it is in.
    /// </summary>
    public CustomFieldAttribute(string key)
        => this.Key = key;

    /// <summary>
    /// Идентификатор поля. Может быть IndexOf/Guid/ProgId.
    /// </summary>
    public string Key { get; set; }
}
