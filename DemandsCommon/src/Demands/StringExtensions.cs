using System.Globalization;
using System.Text.Json;

namespace Demands;

/// <summary>
/// Helpers for strings, visible in every namespace of the program.
/// </summary>
public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string self) => string.IsNullOrEmpty(self);

    public static bool IsNullOrWhiteSpace(this string self) => string.IsNullOrWhiteSpace(self);

    /// <summary>The strings joined with ", "; an empty string for no strings.</summary>
    public static string ToCommaSeparatedString(IEnumerable<string> values) => values == null ? string.Empty : string.Join(", ", values);

    /// <summary>The string with its first letter in upper case.</summary>
    public static string Capitalize(this string self)
    {
        if (string.IsNullOrEmpty(self))
            return self;
        return char.ToUpper(self[0], CultureInfo.CurrentCulture) + self[1..];
    }

    /// <summary>The string with its first letter in lower case ("RequestName" gives "requestName").</summary>
    public static string Decapitalize(this string self)
    {
        if (string.IsNullOrEmpty(self))
            return self;
        return char.ToLower(self[0], CultureInfo.InvariantCulture) + self[1..];
    }

    /// <summary>The string with its first letter in lower case, as JSON property names are written.</summary>
    public static string ToCamelCase(this string self) =>
        string.IsNullOrEmpty(self) ? self : JsonNamingPolicy.CamelCase.ConvertName(self);

    /// <summary>The string cut to at most <paramref name="maxLength"/> characters.</summary>
    public static string Truncate(this string self, int maxLength)
    {
        if (self == null || self.Length <= maxLength)
            return self;
        return self[..maxLength];
    }

    /// <summary><see cref="string.Format(string, object[])"/> with the string as the format.</summary>
    public static string FormatWith(this string format, params object[] args) => string.Format(format, args);

    /// <summary>The enum value of this name (or number), ignoring case.</summary>
    public static T ToEnum<T>(this string self) where T : Enum => (T)Enum.Parse(typeof(T), self, ignoreCase: true);

    /// <summary>Whether the string contains every one of the parts, ignoring case; empty parts are skipped.</summary>
    public static bool ContainsAll(this string self, IEnumerable<string> parts)
    {
        if (self == null)
            return false;
        return parts.Where(x => !string.IsNullOrEmpty(x)).All(x => self.Contains(x, StringComparison.OrdinalIgnoreCase));
    }
}
