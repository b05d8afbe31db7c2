/*
 * The section edit form: the section's Id and Name, then two pairs of lists. The first pair is all
 * search queries against the suggested ones, the second is all token definitions against the
 * suggested ones.
 */
namespace Demands.Application.View.DTO.Search;

public class SectionEditViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Name { get; set; }

	public List<SearchQueryViewDTO> AllSearchQueries { get; set; }

	public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }

	public List<TokenDefinitionViewDTO> AllTokenDefinitions { get; set; }

	public List<TokenDefinitionViewDTO> SuggestedTokenDefinitions { get; set; }
}
