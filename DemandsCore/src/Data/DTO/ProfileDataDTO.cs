using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO;

/// <summary>
/// A profile by its identifiers: the kind, the real employee and the appointment acted on. Id is the
/// profile id that Profile.GenerateId makes of the three.
/// </summary>
public class ProfileDataDTO : EntityDataDTO
{
    public ProfileType Type { get; set; }
    public Guid RealEmployeeId { get; set; }
    public Guid AppointmentId { get; set; }
}
