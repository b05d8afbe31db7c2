namespace Demands;

/// <summary>
/// Helpers for tasks, visible in every namespace of the program.
/// </summary>
public static class TaskExtensions
{
    /// <summary>An already finished task with the value as its result.</summary>
    public static Task<T> AsTask<T>(this T value) => Task.FromResult(value);
}
