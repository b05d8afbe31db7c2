/*
 * A query naming one declension correction by its id.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetDeclensionCorrectionQueryViewDTO : QueryViewDTO
{
	public Guid DeclensionCorrectionId { get; set; }
}
