/*
 * Plain data object for one slot of a coordination sheet in the public API: its owner appointment,
 * purpose, empowerment state and signature.
 */
using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// A place on the coordination sheet.
/// </summary>
public class EmpowermentSlotApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Owner { get; set; }

    public string Purpose { get; set; }

    public EmpowermentState EmpowermentState { get; set; }

    public SignatureApiDTO Signature { get; set; }
}
