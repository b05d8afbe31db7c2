/*
 * Lets a request see the Hangfire dashboard only when the current user is an administrator.
 */
using Demands.Services;
using Demands.Services.Extensions;
using Hangfire.Dashboard;

namespace Demands.Web.Common.Hangfire;

public class HangfireDashboardAuthorizationFilter(IUserService userService) : IDashboardAuthorizationFilter
{
    public bool Authorize(DashboardContext context) => userService.IsAdmin();
}
