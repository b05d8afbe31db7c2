/*
 * The filter of one tab: suggested and remaining search queries, plus suggested tokens grouped by
 * definition as TokenGroupViewDTO.
 */
namespace Demands.Application.View.DTO.Search;

public class TabFilterViewDTO : ViewDTO
{
	public Guid TabId { get; set; }

	public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }

	public List<SearchQueryViewDTO> RestSearchQueries { get; set; }

	public List<TokenGroupViewDTO> SuggestedTokens { get; set; }
}
