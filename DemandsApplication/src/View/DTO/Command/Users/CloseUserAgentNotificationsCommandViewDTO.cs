/*
 * Declares a field-less command type; all it carries comes from CommandViewDTO.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Users;

public class CloseUserAgentNotificationsCommandViewDTO : CommandViewDTO
{
}
