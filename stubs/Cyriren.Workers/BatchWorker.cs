// Stand-in for Cyriren.Workers (the maker's background-worker library): BatchWorker<T> queues items
// and hands everything queued so far to one callback call, one batch at a time.
using System.Diagnostics;

namespace Cyriren.Workers;

/// <summary>
/// Items enqueued while a batch is being processed wait and go together into the next batch, so
/// under load many small items become few large calls. Batches never run concurrently.
/// </summary>
public sealed class BatchWorker<T>
{
    private readonly Func<List<T>, Task> _processBatch;
    private readonly TimeSpan _delay;
    private readonly object _sync = new();
    private List<T> _queue = new();
    private bool _running;

    /// <param name="processBatch">Called with the items accumulated since the previous call.</param>
    /// <param name="delayMilliseconds">How long to let items accumulate before each batch; 0 takes
    /// whatever is queued at once.</param>
    public BatchWorker(Func<List<T>, Task> processBatch, int delayMilliseconds)
    {
        _processBatch = processBatch ?? throw new ArgumentNullException(nameof(processBatch));
        _delay = TimeSpan.FromMilliseconds(Math.Max(0, delayMilliseconds));
    }

    /// <summary>
    /// Queues the item and returns at once; a loop on the thread pool is started if none runs.
    /// </summary>
    public void Enqueue(T item)
    {
        lock (_sync)
        {
            _queue.Add(item);
            if (_running) return;
            _running = true;
        }

        _ = Task.Run(ProcessQueueAsync);
    }

    private async Task ProcessQueueAsync()
    {
        while (true)
        {
            if (_delay > TimeSpan.Zero)
                await Task.Delay(_delay);

            List<T> batch;
            lock (_sync)
            {
                if (_queue.Count == 0)
                {
                    _running = false;
                    return;
                }

                batch = _queue;
                _queue = new List<T>();
            }

            try
            {
                await _processBatch(batch);
            }
            catch (Exception ex)
            {
                // The callback owns its error handling; a throw must not stop later batches.
                Trace.TraceError($"BatchWorker<{typeof(T).Name}>: batch of {batch.Count} failed: {ex}");
            }
        }
    }
}
