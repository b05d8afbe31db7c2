using System.Collections.Concurrent;

namespace Demands;

/// <summary>
/// Helpers for sequences, visible in every namespace of the program.
/// </summary>
public static class EnumerableExtensions
{
    public static bool IsEmpty<T>(this IEnumerable<T> self) => !self.Any();

    /// <summary>The only element, or the default when the sequence has none or more than one.</summary>
    public static T SingleWhenOnly<T>(this IEnumerable<T> self)
    {
        using var enumerator = self.GetEnumerator();
        if (!enumerator.MoveNext())
            return default;
        var single = enumerator.Current;
        return enumerator.MoveNext() ? default : single;
    }

    public static void ForEach<T>(this IEnumerable<T> self, Action<T> action)
    {
        foreach (var item in self)
            action(item);
    }

    /// <summary>Index of the first element equal to the item, or -1.</summary>
    public static int IndexOf<T>(this IReadOnlyList<T> self, T item)
    {
        var comparer = EqualityComparer<T>.Default;
        for (var i = 0; i < self.Count; i++)
        {
            if (comparer.Equals(self[i], item))
                return i;
        }
        return -1;
    }

    /// <summary>The sequence followed by one more element.</summary>
    public static IEnumerable<T> Union<T>(this IEnumerable<T> self, T item) => self.Append(item);

    /// <summary>The sequence without the given element (every occurrence of it).</summary>
    public static IEnumerable<T> Except<T>(this IEnumerable<T> self, T item) => self.Where(x => !EqualityComparer<T>.Default.Equals(x, item));

    public static bool ContainsAny<T>(this IEnumerable<T> self, params T[] values) => self.Any(values.Contains);

    /// <summary>Splits the sequence in the elements that match the predicate and those that do not.</summary>
    public static (List<T> Matching, List<T> Others) Fork<T>(this IEnumerable<T> self, Func<T, bool> predicate)
    {
        var matching = new List<T>();
        var others = new List<T>();
        foreach (var item in self)
            (predicate(item) ? matching : others).Add(item);
        return (matching, others);
    }

    /// <summary>Consecutive parts of at most <paramref name="size"/> elements.</summary>
    public static IEnumerable<T[]> Batch<T>(this IEnumerable<T> self, int size) => self.Chunk(size);

    public static string ToCommaSeparatedString<T>(this IEnumerable<T> self) => string.Join(", ", self);

    public static string ToSeparatedString<T>(this IEnumerable<T> self, string separator = ", ") => string.Join(separator, self);

    public static ConcurrentDictionary<TKey, TValue> ToConcurrentDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> self) =>
        new(self);

    /// <summary>The value of the key, or the default when the key is null or missing.</summary>
    public static TValue GetOrDefault<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> self, TKey key)
    {
        if (self == null || key == null)
            return default;

        switch (self)
        {
            case IDictionary<TKey, TValue> dictionary:
                return dictionary.TryGetValue(key, out var value) ? value : default;
            case IReadOnlyDictionary<TKey, TValue> readOnly:
                return readOnly.TryGetValue(key, out var readOnlyValue) ? readOnlyValue : default;
            default:
                return self.FirstOrDefault(x => EqualityComparer<TKey>.Default.Equals(x.Key, key)).Value;
        }
    }

    /// <summary>
    /// The elements whose key no element of <paramref name="second"/> has (both sequences of the same
    /// type, compared by key); like LINQ's ExceptBy, each key comes out once.
    /// </summary>
    public static IEnumerable<T> ExceptBy<T, TKey>(this IEnumerable<T> self, IEnumerable<T> second, Func<T, TKey> keySelector)
    {
        var seen = new HashSet<TKey>(second.Select(keySelector));
        foreach (var item in self)
        {
            if (seen.Add(keySelector(item)))
                yield return item;
        }
    }

    /// <summary>Whether the value is one of the given ones.</summary>
    public static bool In<T>(this T self, params T[] values) => values.Contains(self);
}
