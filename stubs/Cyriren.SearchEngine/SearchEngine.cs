// Stand-in for Cyriren.SearchEngine (the maker's token search engine): the entry point. Declares
// indexes, hands out providers and turns values into the 64-bit value ids tokens are matched by.
using System.Globalization;
using System.Text;

namespace Cyriren.SearchEngine;

/// <summary>
/// Value ids are stable across processes: a value of one kind always hashes to the same id. All
/// whole numbers (int, long, enum members, bool as 0/1) share one kind, so an enum member and its
/// number give the same id.
/// </summary>
public static class SearchEngine
{
    public static SearchEngineProviders Providers { get; } = new();

    public static IndexDeclaration DeclareIndex(string name) => new(name);

    public static long GenerateValueId(string value) => value == null ? 0 : Hash("s:" + value);

    public static long GenerateValueId(Guid? value) => value == null ? 0 : Hash("g:" + value.Value.ToString("N"));

    public static long GenerateValueId(DateTime? value) =>
        value == null ? 0 : Hash("d:" + value.Value.Ticks.ToString(CultureInfo.InvariantCulture));

    public static long GenerateValueId(bool? value) => value == null ? 0 : GenerateValueId(value.Value ? 1L : 0L);

    public static long GenerateValueId(long value) => Hash("n:" + value.ToString(CultureInfo.InvariantCulture));

    public static long GenerateValueId<T>(T value) where T : struct, Enum => GenerateValueId(Convert.ToInt64(value));

    public static long GenerateValueId<T>(T? value) where T : struct, Enum =>
        value == null ? 0 : GenerateValueId(Convert.ToInt64(value.Value));

    /// <summary>Id of any value a token can hold, by its runtime kind.</summary>
    internal static long GenerateValueIdOf(object value) => value switch
    {
        null => 0,
        string s => GenerateValueId(s),
        Guid g => GenerateValueId(g),
        DateTime d => GenerateValueId(d),
        bool b => GenerateValueId(b),
        Enum e => GenerateValueId(Convert.ToInt64(e, CultureInfo.InvariantCulture)),
        sbyte or byte or short or ushort or int or uint or long => GenerateValueId(Convert.ToInt64(value, CultureInfo.InvariantCulture)),
        decimal m when m == decimal.Truncate(m) && m >= long.MinValue && m <= long.MaxValue => GenerateValueId((long)m),
        decimal m => Hash("m:" + m.ToString(CultureInfo.InvariantCulture)),
        double or float => GenerateValueIdOf(Convert.ToDecimal(value, CultureInfo.InvariantCulture)),
        _ => Hash("o:" + value)
    };

    /// <summary>64-bit FNV-1a over the UTF-8 bytes.</summary>
    internal static long Hash(string text)
    {
        unchecked
        {
            ulong hash = 14695981039346656037UL;
            foreach (var b in Encoding.UTF8.GetBytes(text))
            {
                hash ^= b;
                hash *= 1099511628211UL;
            }

            return (long)hash;
        }
    }
}
