/*
 * Registers three global Hangfire job filters at startup: automatic retry capped at three
 * attempts, prolonging of job expiration, and logging of the job id when a job is performed. The
 * task completes synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Web.Common.Hangfire;
using Hangfire;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Startup.Tasks
{
    public class InitializeHangfireStartupTask : IStartupTask
    {
        private readonly ILoggerFactory _loggerFactory;

        public InitializeHangfireStartupTask(
            ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }

        public Task Run(CancellationToken ct)
        {
            // These filters go into the static global collection, so they apply to every job, and
            // each further run of this task adds them again.
            GlobalJobFilters.Filters.Add(new AutomaticRetryAttribute { Attempts = 3 });
            GlobalJobFilters.Filters.Add(new ProlongJobExpirationTimeAttribute());
            GlobalJobFilters.Filters.Add(new LogJobIdOnPerformingAttribute(_loggerFactory.CreateLogger<LogJobIdOnPerformingAttribute>()));

            return Task.CompletedTask;
        }
    }
}
