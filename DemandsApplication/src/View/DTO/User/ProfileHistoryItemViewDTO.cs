/*
 * One entry of the profile history: the document id, title, type, number, subtitle, date, read
 * flag and icon. Date is not nullable, so every entry carries a value.
 */
using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO.User;

public class ProfileHistoryItemViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Title { get; set; }

	public Guid DocumentId { get; set; }

	public string Type { get; set; }

	public string Number { get; set; }

	public string SubTitle { get; set; }

	public DateTime Date { get; set; }

	public bool IsRead { get; set; }

	public IconViewDTO Icon { get; set; }
}
