using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Startup;

/// <summary>
/// Runs every registered <see cref="IStartupTask"/> once, one after another in ascending
/// <see cref="IStartupTask.Order"/> (tasks of the same order in the order they were registered), while the
/// host already serves: until the last one is done <see cref="StartupGateMiddleware"/> answers with the
/// start-up page and jobs wait in the activator. A failing task is tried again up to
/// <see cref="StartupTaskConfiguration.MaxRetryCount"/> times, <see cref="StartupTaskConfiguration.RetryDelay"/>
/// milliseconds apart; if it still fails, the error is logged and the next task runs. When all have run,
/// <see cref="StartupTaskStateHolder"/> is set to true, which opens the gate.
/// </summary>
public class StartupTaskRunner : BackgroundService
{
    private readonly IServiceProvider _serviceProvider;
    private readonly StartupTaskStateHolder _stateHolder;
    private readonly StartupTaskConfiguration _config;
    private readonly ILogger<StartupTaskRunner> _logger;

    public StartupTaskRunner(
        IServiceProvider serviceProvider,
        StartupTaskStateHolder stateHolder,
        StartupTaskConfiguration config,
        ILogger<StartupTaskRunner> logger)
    {
        _serviceProvider = serviceProvider;
        _stateHolder = stateHolder;
        _config = config;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken ct)
    {
        // Lets the host finish starting first, so the gate can answer while the tasks run.
        await Task.Yield();

        List<IStartupTask> tasks;
        try
        {
            // OrderBy is stable: tasks sharing an order keep their registration order.
            tasks = _serviceProvider.GetServices<IStartupTask>().OrderBy(x => x.Order).ToList();
        }
        catch (Exception ex)
        {
            // A task that cannot even be created means broken registrations; the host stops with it.
            _logger.LogCritical(ex, "Start-up tasks could not be created");
            throw;
        }

        _logger.LogInformation("Running {Count} start-up tasks: {Tasks}", tasks.Count, string.Join(", ", tasks.Select(x => $"{x.Name} ({x.Order})")));

        var failed = new List<string>();
        foreach (var task in tasks)
        {
            if (!await RunAsync(task, ct))
                failed.Add(task.Name);
        }

        _stateHolder.Set(true);

        if (failed.Count == 0)
            _logger.LogInformation("Start-up tasks completed");
        else
            _logger.LogError("Start-up tasks completed; failed: {FailedTasks}", string.Join(", ", failed));
    }

    /// <summary>Runs the task with its retries; false when every attempt failed.</summary>
    private async Task<bool> RunAsync(IStartupTask task, CancellationToken ct)
    {
        var attempts = Math.Max(0, _config.MaxRetryCount) + 1;

        for (var attempt = 1; ; attempt++)
        {
            var started = DateTime.UtcNow;
            try
            {
                _logger.LogInformation("Start-up task {Task} (order {Order}) started", task.Name, task.Order);
                await task.Run(ct);
                _logger.LogInformation("Start-up task {Task} done in {Elapsed} ms", task.Name, (int)(DateTime.UtcNow - started).TotalMilliseconds);
                return true;
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception ex) when (attempt < attempts)
            {
                _logger.LogWarning(ex, "Start-up task {Task} failed (attempt {Attempt} of {Attempts}), retrying in {Delay} ms", task.Name, attempt, attempts, _config.RetryDelay);
                await Task.Delay(Math.Max(0, _config.RetryDelay), ct);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Start-up task {Task} failed after {Attempts} attempts", task.Name, attempts);
                return false;
            }
        }
    }
}
