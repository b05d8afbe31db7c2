using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// A place on the approval sheet.
/// </summary>
public class ApprovementSlotApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Owner { get; set; }

    public string Purpose { get; set; }

    public ApprovementState ApprovementState { get; set; }

    public DateTime? StartDate { get; set; }

    public int? Order { get; set; }

    /// <summary>Who decides now (the owner or whom the owner delegated to).</summary>
    public AppointmentApiDTO Responsible { get; set; }

    public SignatureApiDTO Signature { get; set; }

    public List<PreapprovementSlotApiDTO> Preapprovement { get; set; } = new();
}
