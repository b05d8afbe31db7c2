// Stands in for Solo.Toolbox (Solo.Toolbox.StateHolders), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.StateHolders;

/// <summary>
/// A shared state value that can be read, changed and waited for.
/// </summary>
public class StateHolder<T>
{
    private readonly object _sync = new();
    private readonly List<(T Value, TaskCompletionSource Waiter)> _waiters = new();
    private T _state;

    public StateHolder(T initialState)
    {
        _state = initialState;
    }

    public T Get()
    {
        lock (_sync)
            return _state;
    }

    public void Set(T state)
    {
        List<TaskCompletionSource> released;
        lock (_sync)
        {
            _state = state;
            released = _waiters.Where(x => Reached(state, x.Value)).Select(x => x.Waiter).ToList();
            _waiters.RemoveAll(x => released.Contains(x.Waiter));
        }

        foreach (var waiter in released)
            waiter.TrySetResult();
    }

    /// <summary>
    /// Completes once the state has reached <paramref name="value"/>: it equals it or comes after it in the
    /// order of <typeparamref name="T"/> (for an enum, its declaration order; false before true).
    /// Completes at once when the state is already there.
    /// </summary>
    public Task ObserveBefore(T value, CancellationToken ct = default)
    {
        TaskCompletionSource waiter;
        lock (_sync)
        {
            if (Reached(_state, value))
                return Task.CompletedTask;

            waiter = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            _waiters.Add((value, waiter));
        }

        if (!ct.CanBeCanceled)
            return waiter.Task;

        var registration = ct.Register(() =>
        {
            lock (_sync)
                _waiters.RemoveAll(x => x.Waiter == waiter);
            waiter.TrySetCanceled(ct);
        });
        waiter.Task.ContinueWith(_ => registration.Dispose(), TaskScheduler.Default);
        return waiter.Task;
    }

    private static bool Reached(T state, T value) => Comparer<T>.Default.Compare(state, value) >= 0;
}
