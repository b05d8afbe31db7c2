/*
 * An approvement slot with its state, optional start and order, whether a digital signature is
 * needed, and nested lists.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class ApprovementSlotDataDTO : SignatureSlotDataDTO
{
    /// <summary>Legacy purpose; used only when SlotPurpose is empty.</summary>
    public ApprovementPurpose? Purpose { get; set; }
    public ApprovementState ApprovementState { get; set; }
    public DateTime? StartDate { get; set; }
    public int? Order { get; set; }
    public bool DigitalSignatureRequired { get; set; }
    /// <summary>
    /// Each preapprovement's ParentId refers to another entry of this same list.
    /// </summary>
    public List<PreapprovementSlotDataDTO> Preapprovement { get; set; } = new();
    public List<ApprovementDelegationDataDTO> Delegations { get; set; } = new();
}
