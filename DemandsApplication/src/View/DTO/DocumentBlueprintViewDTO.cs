/*
 * Carries the full editable state of a document draft: text fields, deadline, attachments, the
 * approver chain (inner chief, inner employees, outer approvers, ratifier, receivers),
 * implementation tasks, access settings, custom fields, and the commands and queries available on
 * it. The constructor and one initializer give every list, the custom-field dictionary, the
 * acquaintance distribution and the obsolete id list an empty value. Request, the single
 * approvers, SecurityClassification, DocumentState, Commands and Queries get no default.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;

namespace Demands.Application.View.DTO;

public class DocumentBlueprintViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public string? Title { get; set; }

    public string? Text { get; set; }

    public Guid DocumentTypeId { get; set; }

    public bool HideInnerApprovement { get; set; }

    public DateTime? Deadline { get; set; }

    public List<AttachmentViewDTO> Attachments { get; set; }

    public EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO? InnerChiefApprover { get; set; }

    public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> InnerEmployeeApprovers { get; set; }

    public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> OuterApprovers { get; set; }

    public EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO? Ratifier { get; set; }

    public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> Receivers { get; set; }

    public List<ImplementationTaskEditViewDTO> ImplementationTasks { get; set; }

    public EnumValueViewDTO? SecurityClassification { get; set; }

    public bool IsAccessRestricted { get; set; }

    public DocumentInfoViewDTO Request { get; set; }

    /// <summary>
    /// Given a value inline rather than in the constructor; both run before any object initializer
    /// a caller uses.
    /// </summary>
    public AcquaintanceDistributionViewDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionViewDTO();

    public Dictionary<string, object?> CustomFields { get; set; }

    /// <summary>
    /// Marked obsolete, but the constructor still sets it to an empty array so it is never null by
    /// default.
    /// </summary>
    [Obsolete]
    public IReadOnlyList<Guid> ReadOnlyApproversIds { get; set; }

    public DocumentState? DocumentState { get; set; }

    /// <summary>
    /// Commands and Queries use fully qualified types and have no default, so they stay null until
    /// assigned.
    /// </summary>
    public List<Demands.Application.View.DTO.Command.DocumentCommandViewDTO> Commands { get; set; }
    public List<Demands.Application.View.DTO.Queries.DocumentQueryViewDTO> Queries { get; set; }

    public DocumentBlueprintViewDTO()
    {
        Attachments = new List<AttachmentViewDTO>();
        InnerEmployeeApprovers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
        OuterApprovers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
        Receivers = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
        ImplementationTasks = new List<ImplementationTaskEditViewDTO>();
        CustomFields = new Dictionary<string, object?>();
        ReadOnlyApproversIds = Array.Empty<Guid>();
    }
}
