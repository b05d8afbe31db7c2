namespace Demands.Common;

/// <summary>
/// Helpers for tasks: waiting on many, blocking on one where the caller cannot await.
/// </summary>
public static class TaskEx
{
    /// <summary>An already finished task.</summary>
    public static Task Success => Task.CompletedTask;

    public static Task<T> AsTask<T>(T value) => Task.FromResult(value);

    public static Task WhenAll(this IEnumerable<Task> tasks) => Task.WhenAll(tasks.ToList());

    public static Task<T[]> WhenAll<T>(IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks.ToList());

    /// <summary>
    /// Runs asynchronous work to the end from synchronous code. The work starts on the thread pool, so a
    /// synchronization context of the caller cannot deadlock it.
    /// </summary>
    public static T RunSync<T>(Func<Task<T>> func)
    {
        ArgumentNullException.ThrowIfNull(func);
        return Task.Run(func).GetAwaiter().GetResult();
    }
}
