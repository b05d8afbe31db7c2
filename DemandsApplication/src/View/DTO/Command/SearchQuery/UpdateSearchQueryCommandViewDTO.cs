using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Command.SearchQuery;

/// <summary>
/// Web client command setting the name and tokens of the saved search with the given id.
/// </summary>
public class UpdateSearchQueryCommandViewDTO : CommandViewDTO
{
	public Guid SearchQueryId { get; set; }

	public string Name { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }
}
