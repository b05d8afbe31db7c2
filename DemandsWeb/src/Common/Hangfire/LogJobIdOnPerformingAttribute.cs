/*
 * Wraps each Hangfire job execution in a logging scope carrying the job id. OnPerforming opens the
 * scope, stores it in the per-job Items dictionary and logs the job start at debug level.
 * OnPerformed takes the scope back out and disposes it. A null context makes either method do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Hangfire;
using Hangfire.Common;
using Hangfire.Server;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Hangfire;

public class LogJobIdOnPerformingAttribute : JobFilterAttribute, IServerFilter
{
    private readonly ILogger<LogJobIdOnPerformingAttribute> _logger;

    public LogJobIdOnPerformingAttribute(ILogger<LogJobIdOnPerformingAttribute> logger)
    {
        _logger = logger;
    }

    public void OnPerforming(PerformingContext filterContext)
    {
        if (filterContext == null)
        {
            return;
        }

        // Both values may be null when the job or its method description is absent; the scope and
        // log message then carry null.
        string jobId = filterContext.BackgroundJob?.Id;
        string jobDescription = filterContext.BackgroundJob?.Job?.ToString();

        IDisposable scope = _logger.BeginScope(
            new Dictionary<string, object>
            {
                ["HangfireJobId"] = jobId
            }
        );

        // сохраняем IDisposable в словарь, чтобы вызвать Dispose в OnPerformed
        filterContext.Items[nameof(LogJobIdOnPerformingAttribute)] = scope;

        _logger.LogDebug("Hangfire job starting {JobId} ({JobDescription})", jobId, jobDescription);
    }

    public void OnPerformed(PerformedContext filterContext)
    {
        if (filterContext == null)
        {
            return;
        }

        if (filterContext.Items.TryGetValue(nameof(LogJobIdOnPerformingAttribute), out object scopeObject))
        {
            if (scopeObject is IDisposable scope)
            {
                scope.Dispose();
            }
        }
    }
}
