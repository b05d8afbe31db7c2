using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Jobs.Push;

/// <summary>Notification that a document of the receiver changed (a new history item for him).</summary>
public class DocumentChangedNotificationJob : NotificationJob, IDocumentNotification
{
    public override string Type => "DocumentChanged";

    public Document Document { get; set; }

    public ProfileHistoryItem ProfileHistoryItem { get; set; }
}
