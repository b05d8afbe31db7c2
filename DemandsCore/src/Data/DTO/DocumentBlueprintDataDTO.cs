/*
 * Approvers are kept as the model's DocumentApprover values. Implementors, tasks, attachments, the
 * request and the acquaintance distribution use data shapes, so a blueprint mixes both layers.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.DTO;

/// <summary>
/// What a periodic document is created from: its type, fields, approvers, implementors and their tasks.
/// </summary>
public class DocumentBlueprintDataDTO : EntityDataDTO
{
    public Guid DocumentTypeId { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public DateTime? Deadline { get; set; }
    public SecurityClassification SecurityClassification { get; set; }
    public DocumentAccessBehavior AccessBehavior { get; set; }
    /// <summary>
    /// Each custom field value is a string keyed by field key, as in DocumentDataDTO.CustomFields;
    /// every list and dictionary here starts empty, not null.
    /// </summary>
    public Dictionary<string, string> CustomFields { get; set; } = new();
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
    public DocumentApprover InnerChiefApprover { get; set; }
    public List<DocumentApprover> InnerEmployeeApprovers { get; set; } = new();
    public List<DocumentApprover> OuterApprovers { get; set; } = new();
    public DocumentApprover Ratifier { get; set; }
    public List<DocumentApprover> Receivers { get; set; } = new();
    /// <summary>
    /// An implementor's TaskId should find a match by Id in ImplementationTasks, so edit the two
    /// lists together.
    /// </summary>
    public List<DocumentImplementorDataDTO> Implementors { get; set; } = new();
    /// <summary>The tasks the implementors refer to by TaskId.</summary>
    public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new();
    /// <summary>
    /// Refers to another document by its short info only, not by a full document.
    /// </summary>
    public DocumentInfoDataDTO Request { get; set; }
    public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; }
}
