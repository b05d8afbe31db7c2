/*
 * A verification slot tied by id to one implementation slot, with its state, optional start date
 * and delegations.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class VerificationSlotDataDTO : SignatureSlotDataDTO
{
    public Guid ImplementationSlotId { get; set; }
    public VerificationState VerificationState { get; set; }
    public DateTime? StartDate { get; set; }
    public List<VerificationDelegationDataDTO> Delegations { get; set; } = new();
}
