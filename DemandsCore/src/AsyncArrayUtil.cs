namespace Demands.Core;

public static class AsyncArrayUtil
{
    /// <summary>
    /// Starts the asynchronous selector for every element (with its index) at once and gives the results in the
    /// order of the elements.
    /// </summary>
    public static Task<TResult[]> Select<T, TResult>(T[] items, Func<T, int, Task<TResult>> selector)
    {
        ArgumentNullException.ThrowIfNull(items);
        ArgumentNullException.ThrowIfNull(selector);
        return Task.WhenAll(items.Select(selector));
    }
}
