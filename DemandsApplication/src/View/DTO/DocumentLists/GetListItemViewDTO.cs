/*
 * Names a document and a tab by id, with search tokens and a group name.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.DocumentLists;

public class GetListItemViewDTO : ViewDTO
{
	public Guid DocumentId { get; set; }

	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }

	public string Group { get; set; }
}
