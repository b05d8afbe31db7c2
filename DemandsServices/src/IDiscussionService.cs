using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services;

/// <summary>The discussion of a document: its messages as the current user may see them, and sending, editing and reading them.</summary>
public interface IDiscussionService
{
    int Count(DocumentDetails details);

    int CountOfUnread(DocumentDetails details);

    int CountOfAttachments(DocumentDetails details);
}
