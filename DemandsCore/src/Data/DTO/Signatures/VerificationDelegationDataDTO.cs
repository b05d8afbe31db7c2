/*
 * Passes verification from a granter appointment to a signer appointment. All ids are optional,
 * and GranterDelegationId names another delegation.
 */
namespace Demands.Core.Data.DTO.Signatures;

public class VerificationDelegationDataDTO : EntityDataDTO
{
    public Guid? GranterAppointmentId { get; set; }
    public Guid? SignerAppointmentId { get; set; }
    public Guid? GranterDelegationId { get; set; }
    public DateTime Date { get; set; }
    public DateTime? StartDate { get; set; }
    public string Comment { get; set; }
}
