/*
 * A granter appointment passing an approvement to a signer appointment, with date and comment.
 */
namespace Demands.Core.Data.DTO.Signatures;

public class ApprovementDelegationDataDTO : EntityDataDTO
{
    public Guid GranterAppointmentId { get; set; }
    public Guid SignerAppointmentId { get; set; }
    public DateTime Date { get; set; }
    public string Comment { get; set; }
}
