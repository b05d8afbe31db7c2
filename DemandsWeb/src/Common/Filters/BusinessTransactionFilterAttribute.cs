/*
 * Runs the MVC action first and, only if it finished without a recorded exception (handled or
 * not), schedules pending background jobs and then saves tracked changes under the
 * ReadCommittedRetryable isolation level.
 */
using System;
using System.Threading.Tasks;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Services.Jobs;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Demands.Web.Common.Filters;

public class BusinessTransactionFilterAttribute(IJobService jobScheduler) : ActionFilterAttribute
{
    public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(next);

        ActionExecutedContext result = await next();

        if (result.Exception != null)
        {
            return;
        }

        await jobScheduler.SchedulePendingJobs();
        await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadCommittedRetryable);
    }
}
