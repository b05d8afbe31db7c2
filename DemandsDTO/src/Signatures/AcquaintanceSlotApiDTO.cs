/*
 * One appointment's place on a document's acquaintance sheet, with its purpose, state and
 * signature, as listed in DocumentDetailsApiDTO.Acquaintance.
 */
using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// A place on the acquaintance sheet.
/// </summary>
public class AcquaintanceSlotApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Owner { get; set; }

    public string Purpose { get; set; }

    public AcquaintanceState AcquaintanceState { get; set; }

    public SignatureApiDTO Signature { get; set; }
}
