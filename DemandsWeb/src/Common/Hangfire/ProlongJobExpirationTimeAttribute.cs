/*
 * Keeps Hangfire jobs whose method name starts with "ExecutePost" for 60 days by overriding the
 * expiration timeout whenever a state is applied or unapplied. Other jobs, and jobs without a Job,
 * keep Hangfire's own timeout.
 */
using System;
using Hangfire;
using Hangfire.Common;
using Hangfire.States;
using Hangfire.Storage;

namespace Demands.Web.Common.Hangfire;

public class ProlongJobExpirationTimeAttribute : JobFilterAttribute, IApplyStateFilter
{
    private static readonly int TenderManagementJobExpirationTimeoutDays = 60;

    public void OnStateApplied(ApplyStateContext context, IWriteOnlyTransaction transaction)
    {
        if (context.BackgroundJob.Job == null)
        {
            return;
        }

        // The prefix test is case-sensitive, so ExecutePostOrder matches but executePostOrder does
        // not.
        if (context.BackgroundJob.Job.Method.Name.StartsWith("ExecutePost"))
        {
            context.JobExpirationTimeout = TimeSpan.FromDays(TenderManagementJobExpirationTimeoutDays);
        }
    }

    public void OnStateUnapplied(ApplyStateContext context, IWriteOnlyTransaction transaction)
    {
        if (context.BackgroundJob.Job == null)
        {
            return;
        }

        if (context.BackgroundJob.Job.Method.Name.StartsWith("ExecutePost"))
        {
            context.JobExpirationTimeout = TimeSpan.FromDays(TenderManagementJobExpirationTimeoutDays);
        }
    }
}
