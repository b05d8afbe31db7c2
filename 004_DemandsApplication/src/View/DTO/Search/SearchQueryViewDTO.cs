using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Search;

public class SearchQueryViewDTO : QueryViewDTO
{
	public Guid? Id { get; set; }

	public string Name { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }
}
