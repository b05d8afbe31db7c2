/*
 * Asks for suggested tokens of the tab named by SectionId and TabId. Tokens here is a concrete
 * list of TokenViewDTO, not a list of IToken.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionTabSuggestedTokensQueryViewDTO : QueryViewDTO
{
	public Guid SectionId { get; set; }

	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }
}
