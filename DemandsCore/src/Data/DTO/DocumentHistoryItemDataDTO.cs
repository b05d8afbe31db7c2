using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO;

/// <summary>
/// One executed command in a document history: the serialized command and the acting profile.
/// </summary>
public class DocumentHistoryItemDataDTO : EntityDataDTO
{
    public Guid ProfileRealEmployeeId { get; set; }
    public ProfileType ProfileType { get; set; }
    public Guid ProfileAppointmentId { get; set; }
    /// <summary>Name of the command type, resolved back through the command type name resolver.</summary>
    public string CommandType { get; set; }
    public string CommandJson { get; set; }
    public DateTime Date { get; set; }
    public Guid DocumentId { get; set; }
    public DocumentSnapshotDataDTO DocumentSnapshot { get; set; }
}
