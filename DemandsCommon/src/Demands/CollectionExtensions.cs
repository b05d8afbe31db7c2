namespace Demands;

/// <summary>
/// Helpers for changeable collections, visible in every namespace of the program.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>Adds every item (for a set, the ones it does not hold yet).</summary>
    public static void AddRange<T>(this ICollection<T> self, IEnumerable<T> items)
    {
        foreach (var item in items.ToList())
        {
            self.Add(item);
        }
    }

    /// <summary>Removes every one of the items the collection holds; the others are ignored.</summary>
    public static void RemoveRange<T>(this ICollection<T> self, IEnumerable<T> items)
    {
        foreach (var item in items.ToList())
        {
            self.Remove(item);
        }
    }

    /// <summary>The value of the key; one made by <paramref name="factory"/> is added first when the key is missing.</summary>
    public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, Func<TKey, TValue> factory)
    {
        if (!self.TryGetValue(key, out var value))
        {
            value = factory(key);
            self.Add(key, value);
        }

        return value;
    }
}
