/*
 * Applies a ScheduleRecurringJobChange by adding or replacing the Hangfire recurring job of that
 * name, using its method call and cron expression, queued by priority.
 */
using Demands.Core.Data.DTO.Changes;
using Demands.Storage;
using Demands.Storage.DataServices.Handlers;
using Hangfire;

namespace Demands.Infrastructure.Jobs;

public class HangfireScheduleRecurringJobChangeHandler
	: GenericChangeHandler<ScheduleRecurringJobChange>
{
	protected override void Handle(ScheduleRecurringJobChange change, DemandsContext context)
	{
		RecurringJob.AddOrUpdate(change.Name, change.Priority.ToQueue(), change.MethodCall, change.CronExpression);
	}
}
