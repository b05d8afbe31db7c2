using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class ImplementationDelegationDataDTO : EntityDataDTO
{
    public Guid? GranterAppointmentId { get; set; }
    public Guid? SignerAppointmentId { get; set; }
    public Guid? SignerOrgUnitId { get; set; }
    public Guid? SignerOrgGroupId { get; set; }
    public Guid? GranterDelegationId { get; set; }
    public Guid? TaskId { get; set; }
    public DateTime Date { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? Deadline { get; set; }
    /// <summary>Null in older documents; the state is then taken from the signature.</summary>
    public ImplementationState? ImplementationState { get; set; }
    public SignatureDataDTO Signature { get; set; }
    public DeadlinePostponementDataDTO DeadlinePostponement { get; set; }
    public string Comment { get; set; }
    public bool AutoImplement { get; set; }
    /// <summary>Legacy: delegation to the signer org unit chosen by the signer himself.</summary>
    public bool AllowAssignOneself { get; set; }
    /// <summary>Legacy: the delegation task text before tasks existed.</summary>
    public string Title { get; set; }
    public string Text { get; set; }
}
