using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// Runs a piece of work inside the started program as a background job of a signed-in employee
/// does: a service scope for the job, and the employee's own profile as the user of the call
/// (the user context the program's Authentication sets up for a request).
/// </summary>
internal static class ServiceContext
{
    public static async Task<T> As<T>(DemandsApp app, Guid employeeId, Func<IServiceProvider, Task<T>> work, params string[] roles)
    {
        using var scope = app.Services.CreateScope();
        var services = scope.ServiceProvider;
        services.GetRequiredService<JobContextAccessor>().JobContext = new JobContext { JobId = "test", ServiceProvider = services };
        try
        {
            BussinessTransactionContext.Initialize(WellKnownApplication.Main);
            var employee = services.GetRequiredService<IEmployeeService>().GetEmployee(employeeId);
            var user = new User(Demands.Services.Profiles.Profiles.AggregatedFor(employee).Single(x => x.MainProfile.Type == ProfileType.Personal));
            user.SetOperationProfile(user.AggregatedProfile.MainProfile);
            CallContext.SetData("Demands_User", services.GetRequiredService<IUserService>().InitializeUserContext(user, null, roles, false));
            return await work(services);
        }
        finally
        {
            CallContext.SetData("Demands_User", null);
            // The user service keeps the roles it was last given.
            services.GetRequiredService<IUserService>().InitializeUserContext(null, null, [], false);
            services.GetRequiredService<JobContextAccessor>().JobContext = null;
        }
    }
}
