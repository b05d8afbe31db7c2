/*
 * Subscribes the current user's real employee to notifications from the agent instance named in
 * the request. The request's cancellation token is passed through to the notification service.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.Requests;
using Demands.Application;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Users;

public class SubscribeToNotificationsCommandViewHandler : CommandHandler<SubscribeToNotificationsCommandViewDTO>
{
	public SubscribeToNotificationsCommandViewHandler(IUserService userService, IIntegrationCenterNotificationService notificationService)
	{
		_userService = userService;
		_notificationService = notificationService;
	}

	public override async Task<object> ExecuteAsync(SubscribeToNotificationsCommandViewDTO request, CancellationToken ct)
	{
		// The real employee is used whichever profile is currently active.
		var employee = _userService.User.RealEmployee;

		await _notificationService.Subscribe(employee, request.NotificationAgentInstanceId, ct);
		return null;
	}

	private readonly IUserService _userService;
	private readonly IIntegrationCenterNotificationService _notificationService;
}
