/*
 * A token lookup by the typed Term, sent together with the tokens in SelectedTokens.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class SearchTokensQueryViewDTO : QueryViewDTO
{
	public string Term { get; set; }

	public List<TokenViewDTO> SelectedTokens { get; set; }
}
