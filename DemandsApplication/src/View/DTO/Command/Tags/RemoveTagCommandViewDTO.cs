/*
 * A command naming a document and, in a nullable TagId, optionally one tag.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Tags;

public class RemoveTagCommandViewDTO : CommandViewDTO
{
	public Guid DocumentId { get; set; }

	public Guid? TagId { get; set; }
}
