using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// An employee's notification settings: the general discussion notification behaviour, the
/// document types the employee gets no notifications for, and per-type settings.
/// </summary>
public class UserSettings
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public Employee Employee { get; set; }
    public NotificationBehavior? NotificationBehavior { get; set; }
    public List<DocumentType> NotificationDisabledDocumentTypes { get; set; } = [];
    public List<DocumentTypeUserSettings> DocumentTypeSettings { get; set; } = [];
}
