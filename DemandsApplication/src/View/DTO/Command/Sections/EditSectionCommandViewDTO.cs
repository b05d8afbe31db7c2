/*
 * Web client command editing a section's search setup: all saved searches and token definitions,
 * each list paired with the ones marked as suggested.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Command.Sections;

public class EditSectionCommandViewDTO : CommandViewDTO
{
	public Guid SectionId { get; set; }

	public List<SearchQueryViewDTO> AllSearchQueries { get; set; }

	public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }

	public List<TokenDefinitionViewDTO> AllTokenDefinitions { get; set; }

	public List<TokenDefinitionViewDTO> SuggestedTokenDefinitions { get; set; }
}
