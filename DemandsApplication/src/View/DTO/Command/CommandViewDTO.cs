using Demands.Request;

namespace Demands.Application.View.DTO.Command;

/// <summary>
/// A command of the web client, sent under its type name and on behalf of one of the user's
/// profiles.
/// </summary>
public abstract class CommandViewDTO : ViewDTO, ICommandDTO
{
	public string RequestName => GetType().Name;

	public Guid ProfileId { get; set; }
}
