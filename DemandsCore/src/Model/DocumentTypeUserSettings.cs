using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model;

/// <summary>
/// An employee's settings for one document type; a null behaviour means the type's default.
/// </summary>
public class DocumentTypeUserSettings
{
    public Guid DocumentTypeId { get; set; }
    public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
}
