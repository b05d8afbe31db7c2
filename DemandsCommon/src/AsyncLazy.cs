namespace Demands.Common;

/// <summary>
/// A value loaded once, asynchronously, on first request; <see cref="Reset"/> makes the next request load it again.
/// The load itself is shared by all waiters and is not cancelled when one waiter gives up.
/// </summary>
public class AsyncLazy<T>
{
    private readonly Func<CancellationToken, Task<T>> _factory;
    private readonly object _sync = new();
    private Task<T> _task;

    public AsyncLazy(Func<CancellationToken, Task<T>> factory)
    {
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
    }

    public Task<T> WithCancellation(CancellationToken cancellationToken)
    {
        var task = GetOrStart();
        return cancellationToken.CanBeCanceled ? task.WaitAsync(cancellationToken) : task;
    }

    public void Reset()
    {
        lock (_sync)
        {
            // A load still running stays with its waiters; only finished loads are dropped.
            if (_task != null && _task.IsCompleted)
                _task = null;
        }
    }

    private Task<T> GetOrStart()
    {
        lock (_sync)
        {
            // A failed or cancelled load is not kept, so the next request tries again.
            if (_task == null || _task.IsFaulted || _task.IsCanceled)
                _task = Task.Run(() => _factory(CancellationToken.None));
            return _task;
        }
    }
}
