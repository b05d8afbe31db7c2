using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO;

/// <summary>
/// A document as storage keeps it: the whole document serialized as JSON, with history, diff snapshots,
/// corrections and drafts kept in their own tables.
/// </summary>
public class DocumentDataDTO : EntityDataDTO
{
    public string Title { get; set; }
    public string Text { get; set; }
    /// <summary>The document number in its text form (DocumentNumber.ToString / ParseExact).</summary>
    public string Number { get; set; }
    public Guid TypeId { get; set; }
    public DocumentState State { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime UpdateDate { get; set; }
    public DateTime? Deadline { get; set; }
    public SecurityClassification SecurityClassification { get; set; }
    public string SecurityClassificationNumber { get; set; }
    public ProfileType AuthorProfileType { get; set; }
    public Guid AuthorProfileRealEmployeeId { get; set; }
    public Guid AuthorProfileAppointmentId { get; set; }
    public DocumentInfoDataDTO Request { get; set; }
    /// <summary>Custom fields by key, each value in the data form its field converter gives.</summary>
    public Dictionary<string, string> CustomFields { get; set; } = new();
    /// <summary>Patch group id to the date (yyyy.MM.dd) of the last migration patch applied.</summary>
    public Dictionary<Guid, string> Versions { get; set; } = new();
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
    public List<ApprovementSlotDataDTO> Approvement { get; set; } = new();
    public List<AcquaintanceSlotDataDTO> Acquaintance { get; set; } = new();
    public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; }
    public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new();
    public List<ImplementationSlotDataDTO> Implementation { get; set; } = new();
    public List<ImplementationControlSeatDataDTO> ImplementationControl { get; set; } = new();
    public List<VerificationSlotDataDTO> Verification { get; set; } = new();
    /// <summary>The empowerment slots of the document (Document.Empowerment).</summary>
    public List<EmpowermentSlotDataDTO> Coordination { get; set; } = new();
    public List<ScratchListDataDTO> Scratches { get; set; } = new();
    public List<DocumentAccessPermissionDataDTO> AccessPermissions { get; set; } = new();
    public List<DocumentRelationDataDTO> Relations { get; set; } = new();
    /// <summary>Stored apart from the document JSON.</summary>
    public List<DocumentHistoryItemDataDTO> History { get; set; } = new();
    /// <summary>Stored apart from the document JSON.</summary>
    public List<DocumentDiffSnapshotDataDTO> DiffSnapshots { get; set; } = new();
    /// <summary>Stored apart from the document JSON.</summary>
    public List<DocumentCorrectionDataDTO> Corrections { get; set; } = new();
    /// <summary>Stored apart from the document JSON.</summary>
    public List<CommandDraftDataDTO> CommandDrafts { get; set; } = new();
}
