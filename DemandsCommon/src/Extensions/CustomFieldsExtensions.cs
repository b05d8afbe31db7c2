using System.Globalization;

namespace Demands.Common.Extensions;

/// <summary>
/// Reads typed values from the custom fields of a stored document (name to value).
/// </summary>
public static class CustomFieldsExtensions
{
    /// <summary>The value as text; null when the field is missing or empty.</summary>
    public static string GetString<TValue>(this IEnumerable<KeyValuePair<string, TValue>> self, string key)
    {
        var value = Find(self, key);
        return value switch
        {
            null => null,
            string text => text.Length == 0 ? null : text,
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }

    /// <summary>The value as an id; null when the field is missing or is not an id.</summary>
    public static Guid? GetGuidOrDefault<TValue>(this IEnumerable<KeyValuePair<string, TValue>> self, string key)
    {
        var value = Find(self, key);
        return value switch
        {
            Guid guid => guid,
            _ => Guid.TryParse(Unquote(GetString(self, key)), out var parsed) ? parsed : null
        };
    }

    /// <summary>The value as a time; null when the field is missing or is not a time.</summary>
    public static DateTime? GetDateTime<TValue>(this IEnumerable<KeyValuePair<string, TValue>> self, string key)
    {
        var value = Find(self, key);
        return value switch
        {
            DateTime time => time,
            DateTimeOffset offset => offset.DateTime,
            _ => DateTime.TryParse(Unquote(GetString(self, key)), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed)
                ? parsed
                : null
        };
    }

    private static object Find<TValue>(IEnumerable<KeyValuePair<string, TValue>> self, string key)
    {
        if (self == null || key == null)
            return null;

        if (self is IDictionary<string, TValue> dictionary)
            return dictionary.TryGetValue(key, out var value) ? value : null;

        foreach (var pair in self)
        {
            if (pair.Key == key)
                return pair.Value;
        }

        return null;
    }

    /// <summary>Values stored as JSON text keep their quotes.</summary>
    private static string Unquote(string text) =>
        text is { Length: >= 2 } && text[0] == '"' && text[^1] == '"' ? text[1..^1] : text;
}
