/*
 * A command carrying one free-text Message string beside the base command fields.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Users;

public class SendUserFeedbackCommandViewDTO : CommandViewDTO
{
	public string Message { get; set; }
}
