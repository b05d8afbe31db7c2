/*
 * A document list row with number, title, subtitle, badges, two deadline flags and the document's
 * tasks.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentLists;

public class DocumentWithTasksListItemViewDTO : ViewDTO, IListItemViewDTO
{
    public Guid Id { get; set; }

    public string DocumentNumber { get; set; }

    public string Title { get; set; }

    public string Subtitle { get; set; }

    /// <summary>
    /// Badges and Tasks default to empty arrays, so readers see empty collections rather than null.
    /// </summary>
    public IReadOnlyCollection<BadgeViewDTO> Badges { get; set; } = Array.Empty<BadgeViewDTO>();

    public bool IsDeadlineExpired { get; set; }

    /// <summary>
    /// A separate flag from IsDeadlineExpired, and each is set on its own.
    /// </summary>
    public bool IsPredeadlineExpired { get; set; }

    public IReadOnlyCollection<TaskListItemViewDTO> Tasks { get; set; } = Array.Empty<TaskListItemViewDTO>();
}
