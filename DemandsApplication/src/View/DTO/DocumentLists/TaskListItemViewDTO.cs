/*
 * A task row for lists: ids of the task, its root and its document, number, title with a HasTitle
 * flag, subtitle, icon, responsible appointment, two deadline flags, implemented time and badges.
 * It implements IListItemViewDTO, so it can be placed in ListItemGroupViewDTO.Items.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.DocumentLists;

public class TaskListItemViewDTO : ViewDTO, IListItemViewDTO
{
	public Guid Id { get; set; }

	public Guid RootId { get; set; }

	public Guid DocumentId { get; set; }

	public string DocumentNumber { get; set; }

	public string Title { get; set; }

	public bool HasTitle { get; set; }

	public string Subtitle { get; set; }

	public IconViewDTO Icon { get; set; }

	public AppointmentViewDTO Responsible { get; set; }

	public bool IsDeadlineExpired { get; set; }

	public bool IsPredeadlineExpired { get; set; }

	public DateTime? TaskImplementedTime { get; set; }

	public List<BadgeViewDTO> Badges { get; set; }
}
