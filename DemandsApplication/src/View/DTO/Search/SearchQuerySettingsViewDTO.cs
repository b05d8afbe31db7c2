/*
 * Holds one get-query and the create, update and remove command objects for saved search queries,
 * so the client receives all four together.
 */
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.DTO.Queries.Search;

namespace Demands.Application.View.DTO.Search;

public class SearchQuerySettingsViewDTO : ViewDTO
{
	public GetSearchQueryQueryViewDTO GetSearchQueryQuery { get; set; }

	public CreateSearchQueryCommandViewDTO CreateSearchQueryCommand { get; set; }

	public UpdateSearchQueryCommandViewDTO UpdateSearchQueryCommand { get; set; }

	public RemoveSearchQueryCommandViewDTO RemoveSearchQueryCommand { get; set; }
}
