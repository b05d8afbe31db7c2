/*
 * Asks for one section, named by SectionId, in its editable form.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionForEditQueryViewDTO : QueryViewDTO
{
	public Guid SectionId { get; set; }
}
