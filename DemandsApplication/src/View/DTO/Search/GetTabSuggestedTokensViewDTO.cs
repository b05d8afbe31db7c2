/*
 * Suggested tokens of one tab, named by SectionId and TabId.
 */
namespace Demands.Application.View.DTO.Search;

public class GetTabSuggestedTokensViewDTO : ViewDTO
{
	public Guid SectionId { get; set; }

	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }
}
