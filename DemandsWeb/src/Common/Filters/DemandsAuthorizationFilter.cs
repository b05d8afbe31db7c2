/*
 * Returns 403 to public-portal callers for actions on controllers that implement IViewController,
 * before the action runs. Requests with no current user, or from any other client application,
 * pass through. The filter does no asynchronous work and returns a completed task on every path.
 */
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Demands.Web.Common.Filters
{
    public class DemandsAuthorizationFilter : IAsyncAuthorizationFilter
    {
        private readonly IUserService _userService;

        public Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            if (_userService.User == null) //NoUser
            {
                return Task.CompletedTask;
            }
            
            if (_userService.ClientApplication != WellKnownApplication.PublicPortal)
            {
                return Task.CompletedTask;
            }

            if (context.ActionDescriptor is ControllerActionDescriptor d &&
                typeof(IViewController).IsAssignableFrom(d.MethodInfo.DeclaringType)) 
            {
                // Setting Result short-circuits the pipeline, so the action and later filters do
                // not run.
                context.Result = new StatusCodeResult(403);
            }

            return Task.CompletedTask;
        }

        public DemandsAuthorizationFilter(IUserService userService)
        {
            _userService = userService;
        }
    }
}
