using Demands.Core.Model.Documents;

namespace Demands.Services.Jobs.Push;

/// <summary>Notification of an announcement (a document) sent to many receivers.</summary>
public class MulticastAnnouncementNotificationJob : DocumentChangedNotificationJob
{
    public override string Type => "MulticastAnnouncement";

    public bool IsImportant => (Document as MulticastAnnouncement)?.IsImportant == true;
}
