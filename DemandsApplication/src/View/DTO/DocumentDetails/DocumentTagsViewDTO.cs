/*
 * A list of tags alongside one add-tag and one remove-tag command object, so the values and the
 * commands that change them travel together.
 */
using Demands.Application.View.DTO.Command.Tags;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentTagsViewDTO : ViewDTO
{
	public List<TagViewDTO> Values { get; set; }

	public AddTagCommandViewDTO AddTagCommand { get; set; }

	public RemoveTagCommandViewDTO RemoveTagCommand { get; set; }
}
