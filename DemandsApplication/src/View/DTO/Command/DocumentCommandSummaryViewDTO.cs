using Demands.Core.Model;
using Newtonsoft.Json;

namespace Demands.Application.View.DTO.Command;

/// <summary>
/// A document command with no web client form of its own, as its history shows it: its type
/// (named like a form of its own would be), document, profile and comment (empty when the command
/// has none). Not a request the client can send.
/// </summary>
public class DocumentCommandSummaryViewDTO : DocumentCommandViewDTO, IHaveComment
{
	private readonly Type _commandType;

	internal DocumentCommandSummaryViewDTO(Type commandType)
	{
		_commandType = commandType;
	}

	[JsonIgnore]
	public override Type CommandType => _commandType;

	public override string Type => _commandType.Name + "ViewDTO";

	public string Comment { get; set; }
}
