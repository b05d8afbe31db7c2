using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

/// <summary>
/// The edit form of a document: the edit command itself plus the drafts of the other commands and
/// queries the form offers. Commands and Queries are sent to the client only; the binder drops
/// them from incoming bodies.
/// </summary>
public class EditDocumentCommandViewDTO : EditBaseDocumentCommandViewDTO<EditDocumentCommand>
{
	public List<DocumentCommandViewDTO> Commands { get; set; } = new();

	public List<DocumentQueryViewDTO> Queries { get; set; } = new();
}
