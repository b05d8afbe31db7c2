/*
 * Gives each Hangfire job its own dependency-injection scope and ambient job context. BeginScope
 * creates a service scope and hands it to DemandsJobActivatorScope. That constructor publishes the
 * job id and scoped provider through the shared JobContextAccessor, waits for startup tasks, and
 * initializes organization structure and the business transaction context as the Api application.
 * Resolve builds job objects from that scope, and DisposeScope clears the job context before
 * disposing the scope.
 */
using System;
using Demands.Application;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.OrgStructure;
using Hangfire;
using Hangfire.Annotations;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Hangfire;

public class DemandsJobActivator : JobActivator
{
    private readonly IServiceScopeFactory _serviceScopeFactory;
    private readonly JobContextAccessor _jobContextAccessor;

    public DemandsJobActivator(
        IServiceScopeFactory serviceScopeFactory,
        JobContextAccessor jobContextAccessor)
    {
        _serviceScopeFactory = serviceScopeFactory;
        _jobContextAccessor = jobContextAccessor;
    }

    /// <summary>
    /// Джоб, запущенный из фонового процесса <see cref="BackgroundJobServer"/>.
    /// </summary>
    public override JobActivatorScope BeginScope(JobActivatorContext context)
    {
        return new DemandsJobActivatorScope(
            _serviceScopeFactory.CreateScope(),
            _jobContextAccessor,
            context.BackgroundJob.Id
        );
    }

    public override JobActivatorScope BeginScope()
    {
        // Without a Hangfire context there is no background job id, so a fresh Guid string serves
        // as the job id.
        return new DemandsJobActivatorScope(
            _serviceScopeFactory.CreateScope(),
            _jobContextAccessor,
            Guid.NewGuid().ToString()
        );
    }
}

internal class DemandsJobActivatorScope : JobActivatorScope
{
    private readonly IServiceScope _serviceScope;
    private readonly JobContextAccessor _jobContextAccessor;

    public DemandsJobActivatorScope(
        [NotNull] IServiceScope serviceScope,
        JobContextAccessor jobContextAccessor,
        string jobId)
    {
        _serviceScope = serviceScope ?? throw new ArgumentNullException(nameof(serviceScope));
        _jobContextAccessor = jobContextAccessor;

        _jobContextAccessor.JobContext = new JobContext
        {
            JobId = jobId,
            ServiceProvider = serviceScope.ServiceProvider
        };

        // Waits synchronously on the startup task holder's ObserveBefore(true) task, because a
        // constructor cannot await, before the initialization calls below run.
        serviceScope.ServiceProvider.GetRequiredService<Common.Startup.StartupTaskStateHolder>()
            .ObserveBefore(true)
            .GetAwaiter()
            .GetResult();

        OrgStructureOrganization.Initialize();
        BussinessTransactionContext.Initialize(WellKnownApplication.Api);
    }

    public override object Resolve(Type type)
    {
        // Types not registered in the container are still constructed, with constructor arguments
        // taken from the job's scope.
        return ActivatorUtilities.GetServiceOrCreateInstance(_serviceScope.ServiceProvider, type);
    }

    public override void DisposeScope()
    {
        _jobContextAccessor.JobContext = null;
        _serviceScope.Dispose();
    }
}
