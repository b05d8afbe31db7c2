/*
 * Asks for one stored search query, named by SearchQueryId, under ProfileId.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Search;

public class GetSearchQueryQueryViewDTO : QueryViewDTO
{
	public Guid SearchQueryId { get; set; }
}
