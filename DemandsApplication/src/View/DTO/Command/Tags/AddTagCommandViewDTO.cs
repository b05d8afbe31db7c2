/*
 * Carries a tag's text and the id of the document it goes on.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Tags;

public class AddTagCommandViewDTO : CommandViewDTO
{
	public Guid DocumentId { get; set; }

	public string TagText { get; set; }
}
