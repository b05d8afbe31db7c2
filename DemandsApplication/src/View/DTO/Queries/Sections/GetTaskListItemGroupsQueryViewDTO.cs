/*
 * Asks for the task groups of one document and tab. Unlike the list-row queries, Tokens is a
 * concrete TokenViewDTO list.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetTaskListItemGroupsQueryViewDTO : QueryViewDTO
{
	public Guid DocumentId { get; set; }

	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }

	public string Group { get; set; }
}
