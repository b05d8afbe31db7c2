/*
 * Describes who can access a document as a read-only collection of receivers. Each receiver is an
 * employee with subtitle lines, and both collections default to empty.
 */
using Demands.Application.View.DTO.Employees;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentAccessViewDTO : ViewDTO
{
    public IReadOnlyCollection<DocumentAccessReceiverViewDTO> Receivers { get; set; } = [];
}

public class DocumentAccessReceiverViewDTO : ViewDTO
{
    public EmployeeDetailsViewDTO Employee { get; set; }

    public IReadOnlyCollection<string> Subtitles { get; set; } = [];
}
