using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

/// <summary>
/// A request to move a deadline and the decision on it.
/// </summary>
public class DeadlinePostponementDataDTO : DataDTO
{
    public DeadlinePostponementState State { get; set; }
    public ProfileDataDTO Initiator { get; set; }
    public Guid DecisionMakerAppointmentId { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime? NewDeadline { get; set; }
    public string Comment { get; set; }
}
