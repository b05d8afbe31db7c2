/*
 * Asks for document search options by a single Alias string, under ProfileId.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSearchDocumentOptionsByAliasQueryViewDTO : QueryViewDTO
{
	public string Alias { get; set; }
}
