using System.Reflection;
using Demands.Services.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Demands.Application.Extensions;

public static class JobSchedulerServiceCollectionExtensions
{
    /// <summary>
    /// Registers every concrete <see cref="IJobScheduler"/> and <see cref="IRecurringJobScheduler"/>
    /// of the assembly, scoped, as itself (the background job runner resolves it by type to run its
    /// methods) and among the schedulers of its kind: those the job service hands jobs to, and the
    /// recurring ones the start schedules. A scheduler already registered is not added again.
    /// </summary>
    public static void AddJobSchedulers(this IServiceCollection self, Assembly assembly)
    {
        foreach (var contractType in new[] { typeof(IJobScheduler), typeof(IRecurringJobScheduler) })
        foreach (var type in assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters && contractType.IsAssignableFrom(x)))
        {
            self.TryAddScoped(type);
            self.TryAddEnumerable(ServiceDescriptor.Scoped(contractType, type));
        }
    }
}
