using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class ImplementationSlotDataDTO : SignatureSlotDataDTO
{
    /// <summary>The approvement slot the implementation comes from; empty when none.</summary>
    public Guid ParentSlotId { get; set; }
    public Guid? TaskId { get; set; }
    public List<Guid> PreviousSlotsIds { get; set; } = new();
    public List<ImplementationDelegationDataDTO> Delegations { get; set; } = new();
    public ImplementationState ImplementationState { get; set; }
    public DateTime? Deadline { get; set; }
    public DateTime? StartDate { get; set; }
    public DeadlinePostponementDataDTO DeadlinePostponement { get; set; }
    public bool AutoImplement { get; set; }
    /// <summary>Legacy: before tasks existed a slot carried its own task text; the implementation task patch moves it to a task.</summary>
    public string Description { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public string Number { get; set; }
    public string TextStatus { get; set; }
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
}
