/*
 * A document query that also holds a whole DocumentDiffViewDTO.
 */
using Demands.Application.View.DTO.Diff;

namespace Demands.Application.View.DTO.Queries;

public class DocumentDiffQueryViewDTO : DocumentQueryViewDTO
{
	public DocumentDiffViewDTO Diff { get; set; }
}
