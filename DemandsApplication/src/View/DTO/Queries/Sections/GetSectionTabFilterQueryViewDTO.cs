/*
 * Asks for the filter of one tab, named by SectionId and TabId.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionTabFilterQueryViewDTO : QueryViewDTO
{
	public Guid SectionId { get; set; }

	public Guid TabId { get; set; }
}
