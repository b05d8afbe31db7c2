/*
 * Pairs a document type with a list of profile ids that starts empty, not null.
 */
using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO;

public class CreateBlankViewDTO : ViewDTO
{
	public DocumentTypeViewDTO DocumentType { get; set; }

	public List<Guid> ProfileIds { get; set; } = new();
}
