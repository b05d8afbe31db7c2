using Demands.Request;

namespace Demands.Application.View.DTO.Queries;

/// <summary>A query of the web client on one document.</summary>
public abstract class DocumentQueryViewDTO : QueryViewDTO, IDocumentQueryDTO
{
	public Guid DocumentId { get; set; }

	public Guid DocumentTypeId { get; set; }
}
