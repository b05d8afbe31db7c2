using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// A place on the implementation sheet.
/// </summary>
public class ImplementationSlotApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Owner { get; set; }

    public string Purpose { get; set; }

    public ImplementationState ImplementationState { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? Deadline { get; set; }

    public SignatureApiDTO Signature { get; set; }

    /// <summary>The delegations now responsible; empty once the slot is signed.</summary>
    public List<ImplementationDelegationApiDTO> ResponsibleDelegations { get; set; } = new();
}
