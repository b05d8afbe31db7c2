/*
 * Web client command naming, by id, the saved search to remove.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.SearchQuery;

public class RemoveSearchQueryCommandViewDTO : CommandViewDTO
{
	public Guid SearchQueryId { get; set; }
}
