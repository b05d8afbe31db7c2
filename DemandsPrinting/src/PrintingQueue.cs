/*
 * Sends printing work through one ParallelTaskWorker created with the argument 3. Synchronous
 * delegates are wrapped in Task.Run, so every overload hands the worker a function that produces a
 * task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;

namespace Demands.Printing
{
  internal class PrintingQueue
  {
    private readonly ParallelTaskWorker _parallelTaskWorker;

    public Task<T> RunInQueue<T>(Func<Task<T>> getTask, CancellationToken ct)
    {
      return _parallelTaskWorker.Run(getTask, ct);
    }

    public Task<T> RunInQueue<T>(Func<T> getValue, CancellationToken ct)
    {
      // Task.Run also gets the token, so a token that is already cancelled keeps the delegate from
      // starting at all.
      return _parallelTaskWorker.Run(() => Task.Run(getValue, ct), ct);
    }

    public Task RunInQueue(Func<Task> getTask, CancellationToken ct)
    {
      return _parallelTaskWorker.Run(getTask, ct);
    }

    public Task RunInQueue(Action action, CancellationToken ct)
    {
      return _parallelTaskWorker.Run(() => Task.Run(action, ct), ct);
    }

    public PrintingQueue()
    {
      _parallelTaskWorker = new ParallelTaskWorker(3);
    }
  }
}
