/*
 * Stores one control seat of a document by its supervisor's appointment.
 */
namespace Demands.Core.Data.DTO;

public class DocumentControlSeatDataDTO : EntityDataDTO
{
    public Guid SupervisorAppointmentId { get; set; }
}
