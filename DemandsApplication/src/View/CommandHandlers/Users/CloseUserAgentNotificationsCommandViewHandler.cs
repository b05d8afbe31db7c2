/*
 * Closes the external notifications of the current user. Every notification service returned by
 * the provider is asked to close all notifications for the user's real employee.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Common;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Users
{
	public class CloseUserAgentNotificationsCommandViewHandler : CommandHandler<CloseUserAgentNotificationsCommandViewDTO>
	{
		private readonly IUserService _userService;
		private readonly IExternalNotificationServiceProvider _notificationServiceProvider;

		protected override object Execute(CloseUserAgentNotificationsCommandViewDTO request)
		{
			var employee = _userService.User.RealEmployee;

			// One CloseAllAsync call is started for each service, and the resulting tasks are
			// combined with TaskEx.WhenAll instead of being run one after another.
			TaskEx.WhenAll(_notificationServiceProvider.GetAll()
				.Select(x => x.CloseAllAsync(employee)));

			return null;
		}

		public CloseUserAgentNotificationsCommandViewHandler(IUserService userService, IExternalNotificationServiceProvider notificationServiceProvider)
		{
			_userService = userService;
			_notificationServiceProvider = notificationServiceProvider;
		}
	}
}
