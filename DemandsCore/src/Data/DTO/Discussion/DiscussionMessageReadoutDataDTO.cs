using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO.Discussion;

/// <summary>
/// A mark that a profile has read a message.
/// </summary>
public class DiscussionMessageReadoutDataDTO : EntityDataDTO
{
    public Guid MessageId { get; set; }
    public Guid ReaderProfileRealEmployeeId { get; set; }
    public ProfileType ReaderProfileType { get; set; }
    public Guid ReaderProfileAppointmentId { get; set; }
    public DateTime ReadDate { get; set; }
}
