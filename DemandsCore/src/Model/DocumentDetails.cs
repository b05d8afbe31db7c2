using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;

namespace Demands.Core.Model;

/// <summary>
/// A document with what is stored beside it: tags, discussion message summaries and, for
/// classified documents only, the access history and per-employee notification settings. Those
/// two lists stay empty for unclassified documents.
/// </summary>
public class DocumentDetails
{
    public DocumentDetails()
    {
    }

    public DocumentDetails(Document document)
    {
        Document = document;
    }

    public Document Document { get; set; }

    public Guid Id => Document.Id;

    public List<Tag> Tags { get; set; } = new();

    public List<DiscussionMessageInfo> Discussion { get; set; } = new();

    public List<DocumentAccessHistoryItem> AccessHistory { get; set; } = new();

    public List<DocumentNotificationSettings> NotificationSettings { get; set; } = new();
}
