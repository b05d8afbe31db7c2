using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

/// <summary>
/// Settings of one employee; stored whole as JSON under the employee id.
/// </summary>
public class UserSettingsDataDTO : EntityDataDTO
{
    public Guid EmployeeId { get; set; }
    public NotificationBehavior? NotificationBehavior { get; set; }
    public List<Guid> NotificationDisabledDocumentTypesIds { get; set; } = new();
    public List<DocumentTypeUserSettings> DocumentTypeSettings { get; set; } = new();
}
