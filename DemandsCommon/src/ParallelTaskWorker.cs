namespace Demands.Common;

/// <summary>
/// Runs asynchronous work with at most a fixed number of jobs at the same time; the others wait their turn.
/// </summary>
public class ParallelTaskWorker
{
    private readonly SemaphoreSlim _semaphore;

    public ParallelTaskWorker(int maxDegreeOfParallelism)
    {
        if (maxDegreeOfParallelism < 1)
            throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
        _semaphore = new SemaphoreSlim(maxDegreeOfParallelism, maxDegreeOfParallelism);
    }

    public async Task<T> Run<T>(Func<Task<T>> getTask, CancellationToken ct)
    {
        await _semaphore.WaitAsync(ct);
        try
        {
            return await getTask();
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task Run(Func<Task> getTask, CancellationToken ct)
    {
        await _semaphore.WaitAsync(ct);
        try
        {
            await getTask();
        }
        finally
        {
            _semaphore.Release();
        }
    }
}
