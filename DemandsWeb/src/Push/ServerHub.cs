/*
 * SignalR hub that, on each new connection, adds the connection to a group named after a user id
 * so pushes can target that user. Ordinary users join the group of their own RealEmployeeId. Users
 * with an impersonator role may pass currentUserId in the query string to join that user's group
 * instead. With no current user the connection stays open but joins no group.
 */
using System;
using System.Threading.Tasks;
using Demands.Services;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Push
{
    public class ServerHub : Microsoft.AspNetCore.SignalR.Hub
    {
        private readonly IUserService _userService;
        private readonly ILogger<ServerHub> _logger;

        public ServerHub(IUserService userService, ILogger<ServerHub> logger)
        {
            _userService = userService;
            _logger = logger;
        }

        public override async Task OnConnectedAsync()
        {
            await Subscribe();
            await base.OnConnectedAsync();
        }

        private async Task Subscribe()
        {
            var currentUser = _userService.User;

            if (currentUser == null)
            {
                _logger.LogWarning("Can't subscribe user in ServerHub: User does not exist in UserService at the moment of subscription.");
                return;
            }
            
            // Example: an Impersonator connecting with currentUserId set to a valid Guid joins
            // that Guid's group; if the parameter is absent or not a Guid, TryParse fails and the
            // impersonator's own group is used.
            if (_userService.Roles.ContainsAny("Impersonator", "ReadOnlyImpersonator"))
                await SubscribeFakeOrCurrentUser();
            else
                await SubscribeCurrentUser();
        }

        private async Task SubscribeFakeOrCurrentUser()
        {
            if (Guid.TryParse(Context.GetHttpContext().Request.Query["currentUserId"], out var userId))
            {
                await SubscribeUser(userId);
            }
            else
            {
                await SubscribeCurrentUser();
            }
        }

        private async Task SubscribeUser(Guid userId)
        {
            var connectionId = Context.ConnectionId;
            await Groups.AddToGroupAsync(connectionId, userId.ToString());
        }

        private async Task SubscribeCurrentUser()
        {
            var currentUser = _userService.User;

            var connectionId = Context.ConnectionId;
            if (currentUser != null)
                await Groups.AddToGroupAsync(connectionId, currentUser.RealEmployeeId.ToString());
        }
    }
}
