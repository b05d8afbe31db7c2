using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// A preapproval asked within an approval slot.
/// </summary>
public class PreapprovementSlotApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Owner { get; set; }

    public PreapprovementState PreapprovementState { get; set; }

    public DateTime? StartDate { get; set; }

    public SignatureApiDTO Signature { get; set; }
}
