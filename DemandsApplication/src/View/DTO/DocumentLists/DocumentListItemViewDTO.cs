/*
 * One row of a document list: id, a long sort key, icon, number, title, several subtitles, a date
 * and status marks. It does not implement IListItemViewDTO, so it cannot go into
 * ListItemGroupViewDTO.Items.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class DocumentListItemViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public long SortOrder { get; set; }

	public IconViewDTO Icon { get; set; }

	public string DocumentNumber { get; set; }

	public string Title { get; set; }

	public string[] Subtitles { get; set; }

	public DateTime Date { get; set; }

	public AdaptiveStatusViewDTO[] Statuses { get; set; }
}
