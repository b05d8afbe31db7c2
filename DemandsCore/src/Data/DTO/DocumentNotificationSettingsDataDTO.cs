using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Data.DTO;

/// <summary>
/// Per-employee choice of discussion notifications for one document.
/// </summary>
public class DocumentNotificationSettingsDataDTO : EntityDataDTO
{
    public Guid DocumentId { get; set; }
    public Guid EmployeeId { get; set; }
    /// <summary>Null: no choice made, the system value applies.</summary>
    public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
}
