/*
 * Configures background jobs on Hangfire: two servers with separate queues and worker counts, the
 * job service, job schedulers scanned from two assemblies, and the activator and context types
 * that jobs run under.
 */
using Demands.Common;
using Demands.Core;
using Demands.Storage.DataServices.Handlers;
using Demands.Application;
using Demands.Services.Jobs;
using Demands.Web.Common;
using Demands.Web.Common.Hangfire;
using Demands.Infrastructure.Jobs;
using Hangfire;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class JobModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddSingleton<HangfireDashboardAuthorizationFilter>();
            services.AddSingleton<IChangeHandler, HangfireScheduleRecurringJobChangeHandler>();

            // High-priority server: only the high-priority queue with 8 workers, named after the
            // machine so each host's server can be told apart.
            services.AddHangfireServer((serviceProvider, options) =>
            {
                options.ServerName = $"HighPriority_{Environment.MachineName}";
                options.Activator = serviceProvider.GetRequiredService<DemandsJobActivator>();
                options.Queues = new[] { JobQueues.HighPriority };
                options.WorkerCount = 8;
            });

            // The second server takes the normal and low priority queues with 12 workers, so a
            // backlog there does not occupy the 8 high-priority workers.
            services.AddHangfireServer((serviceProvider, options) =>
            {
                options.Activator = serviceProvider.GetRequiredService<DemandsJobActivator>();
                options.Queues = new[] { JobQueues.NormalPriority, JobQueues.LowPriority };
                options.WorkerCount = 12;
            });

            services.AddTransient<IJobService, JobService>();

            services.AddJobSchedulersFrom(typeof(Demands.Application.JobSchedulers.DocumentTokensChangedJobScheduler).Assembly);
            services.AddJobSchedulersFrom(typeof(Demands.Infrastructure.Jobs.SendExpiredDeadlineNotificationJobScheduler).Assembly);

            services.AddScoped<IBusinessTransactionContext, WebOrJobBussinessTransactionContext>();
            services.AddSingleton<JobContextAccessor>();

            // The server lambdas above resolve this activator only when the servers start, so
            // registering it after them is enough.
            services.AddSingleton<DemandsJobActivator>();
        }
    }
}
