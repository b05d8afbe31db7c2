/*
 * A named group of list items with an optional sort key; the items are typed as a read-only list.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class ListItemGroupViewDTO : ViewDTO
{
	public string Name { get; set; }

	public long? SortOrder { get; set; }

	public IReadOnlyList<IListItemViewDTO> Items { get; set; }
}
