using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO;

/// <summary>
/// An edit of a document made by an editor profile; Value is the edited document.
/// </summary>
public class DocumentCorrectionDataDTO : EntityDataDTO
{
    public DocumentDataDTO Value { get; set; }
    public ProfileType EditorProfileType { get; set; }
    public Guid EditorProfileRealEmployeeId { get; set; }
    public Guid EditorProfileAppointmentId { get; set; }
}
