using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>One employee's choice of discussion notifications for one document; overrides the type's default.</summary>
public class DocumentNotificationSettings
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public Guid DocumentId { get; set; }
    public Employee Employee { get; set; }
    public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
}
