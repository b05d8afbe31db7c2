/*
 * Queues a support feedback message, tagged with the real employee who wrote it.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Services;
using Demands.Services.Jobs;

namespace Demands.Application.View.CommandHandlers.Users;

/// <summary>
/// Отправка обращения в техподдержку
/// </summary>
public class SendUserFeedbackCommandViewHandler : CommandHandler<SendUserFeedbackCommandViewDTO>
{
	private readonly IUserService _userService;

	protected override object Execute(SendUserFeedbackCommandViewDTO request)
	{
		// The message is not sent here. Instead a SendFeedbackJob carrying the text and the
		// initiator id is added to PendingJobs.
		PendingJobs.Add(new SendFeedbackJob(text: request.Message, initiatorId: _userService.User.RealEmployee.Id));
		return null;
	}

	public SendUserFeedbackCommandViewHandler(IUserService userService)
	{
		_userService = userService;
	}
}
