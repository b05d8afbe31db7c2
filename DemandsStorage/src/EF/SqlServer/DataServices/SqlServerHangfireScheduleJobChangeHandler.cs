/*
 * Turns a ScheduleJobChange into a Hangfire background job, stored through the same SQL Server
 * connection as the DemandsContext. A job without a parent id is enqueued at once on the queue
 * derived from its priority. A job with a parent id is created waiting on that parent.
 */
using Demands;
using Demands.Core.Data.DTO.Changes;
using Demands.Infrastructure.Jobs;
using Demands.Storage.DataServices.Handlers;
using Hangfire;
using Hangfire.SqlServer;
using Hangfire.States;
using Microsoft.EntityFrameworkCore;
using System.Data.Common;

namespace Demands.Storage.EF.SqlServer.DataServices
{
	public class SqlServerHangfireScheduleJobChangeHandler : GenericChangeHandler<ScheduleJobChange>
	{
		protected override void Handle(ScheduleJobChange change, DemandsContext context)
		{
			DbConnection connection = context.Database.GetDbConnection();
			Handle(change, connection);
		}

		internal void Handle(ScheduleJobChange change, DbConnection connection)
		{
			// Schema preparation is off, so Hangfire's tables must already exist in that database.
			var storageOptions = new SqlServerStorageOptions { PrepareSchemaIfNecessary = false };
			var storage = new SqlServerStorage(connection, storageOptions);
			var client = new BackgroundJobClient(storage);
			if (change.ParentJobId.IsNullOrEmpty())
			{
				client.Create(change.MethodCall, new EnqueuedState(JobQueues.ToQueue(change.Priority)));
			}
			else
			{
				var enqueuedState = new EnqueuedState(JobQueues.ToQueue(change.Priority));
				// The job moves to the enqueued state only after the parent job succeeds.
				var awaitingState = new AwaitingState(change.ParentJobId, enqueuedState, JobContinuationOptions.OnlyOnSucceededState);
				client.Create(change.MethodCall, awaitingState);
			}
		}
	}
}
