using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;

namespace Demands.Services;

/// <summary>The discussion of a document: its messages as the current user may see them, and sending, editing and reading them.</summary>
public interface IDiscussionService
{
    Task<DiscussionMessage> Get(Guid messageId);

    /// <summary>The message with its quote and readouts, as stored.</summary>
    Task<DiscussionMessage> GetDetailed(Guid messageId);

    /// <summary>The message of the document's discussion the current user may see; null otherwise.</summary>
    Task<DiscussionMessage> GetMessage(DocumentDetails details, Guid messageId);

    /// <summary>The visible messages with the term in their text, newest first, a page of them.</summary>
    Task<List<DiscussionMessage>> Search(DocumentDetails details, string term, int skip, int count);

    /// <summary>The visible messages from the start message to the end message, plus the given count of older ones.</summary>
    Task<List<DiscussionMessage>> GetRange(DocumentDetails details, Guid startMessageId, Guid endMessageId, int addToCount);

    Task<List<DiscussionMessage>> GetMessagesWithAttachments(DocumentDetails details);

    int Count(DocumentDetails details);

    int CountOfUnread(DocumentDetails details);

    int CountOfAttachments(DocumentDetails details);

    Task Send(DiscussionMessage message, Document document);

    Task Edit(DiscussionMessage message);

    /// <summary>Marks the message deleted; it stays in the discussion without its text and files.</summary>
    Task Delete(DiscussionMessage message);

    Task MarkAsRead(Document document, IEnumerable<DiscussionMessage> messages);
}
