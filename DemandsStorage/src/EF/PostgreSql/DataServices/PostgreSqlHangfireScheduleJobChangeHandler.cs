/*
 * Turns a ScheduleJobChange into a Hangfire background job, written through the same PostgreSQL
 * connection as the DemandsContext. The protected Handle passes the context's connection to the
 * internal overload, which opens it if closed and builds a Hangfire storage and client for this
 * one call. A change without a parent job is enqueued at once in the queue for its priority. A
 * change with a parent becomes a continuation that waits for the parent and is enqueued only after
 * the parent succeeds.
 */
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.DataServices;
using Demands.Storage.DataServices.Handlers;
using Hangfire;
using Hangfire.PostgreSql;
using Hangfire.States;
using Demands.Infrastructure.Jobs;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Npgsql;
using System.Data.Common;

namespace Demands.Storage.EF.PostgreSql.DataServices
{
    public class PostgreSqlHangfireScheduleJobChangeHandler : GenericChangeHandler<ScheduleJobChange>
    {
        private readonly ILogger<PostgreSqlHangfireScheduleJobChangeHandler> _logger;
        public PostgreSqlHangfireScheduleJobChangeHandler(ILogger<PostgreSqlHangfireScheduleJobChangeHandler> logger)
        {
            _logger = logger;
        }

        protected override void Handle(ScheduleJobChange change, DemandsContext context)
        {
            Handle(change, context.Database.GetDbConnection());
        }

        internal void Handle(ScheduleJobChange change, DbConnection connection)
        {
            // The cast requires an Npgsql connection; any other DbConnection type throws
            // InvalidCastException.
            var pgsqlConnection = ((NpgsqlConnection)connection);
            if (pgsqlConnection.State == System.Data.ConnectionState.Closed)
            {
                pgsqlConnection.Open();
            }
            // Schema preparation is off, so the Hangfire tables must already exist; transaction
            // scope enlistment lets job creation take part in an ambient TransactionScope.
            var options = new PostgreSqlStorageOptions { PrepareSchemaIfNecessary = false, EnableTransactionScopeEnlistment = true };
            var storage = new PostgreSqlStorage(pgsqlConnection, options);
            var client = new BackgroundJobClient(storage);
            string jobId;
            if (change.ParentJobId.IsNullOrEmpty())
            {
                jobId = client.Create(change.MethodCall, new EnqueuedState(JobQueues.ToQueue(change.Priority)));
                _logger.LogDebug("Hangfire scheduled a job {HangfireJobId} with priority {Priority} for method {MethodName}", jobId, change.Priority, change.MethodCall.Name);
            }
            else
            {
                var enqueued = new EnqueuedState(JobQueues.ToQueue(change.Priority));
                // OnlyOnSucceededState means the child moves to the enqueued state only when the
                // parent job succeeds.
                var awaiting = new AwaitingState(change.ParentJobId, enqueued, JobContinuationOptions.OnlyOnSucceededState);
                jobId = client.Create(change.MethodCall, awaiting);
                _logger.LogDebug("Hangfire scheduled a job {HangfireJobId} with priority {Priority} and parent {ParentJobId} for method  {MethodName}", jobId, change.Priority, change.ParentJobId, change.MethodCall.Name);
            }
        }
    }
}
