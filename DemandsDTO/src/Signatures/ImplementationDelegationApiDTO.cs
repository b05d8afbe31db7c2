/*
 * An entry of ImplementationSlotApiDTO.ResponsibleDelegations: the granter's appointment hands the
 * work on to the signer's. Like the slot, it carries its own title, text, dates, comment, state
 * and signature.
 */
using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;

namespace Demands.DTO.Signatures;

/// <summary>
/// Implementation handed on by the granter to the signer.
/// </summary>
public class ImplementationDelegationApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public AppointmentApiDTO Granter { get; set; }

    public AppointmentApiDTO Signer { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? Deadline { get; set; }

    public string Comment { get; set; }

    public ImplementationState ImplementationState { get; set; }

    public SignatureApiDTO Signature { get; set; }
}
