using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services;

/// <summary>Which profiles take part in a document, may see it, or stand for the author of a message.</summary>
public interface IDocumentMembershipService
{
    /// <summary>The profiles working with the document: those of every appointment named in it.</summary>
    List<Profile> GetDocumentScope(Document document);

    /// <summary>The profiles that may see the document: its scope and those it was given access to.</summary>
    List<Profile> GetDocumentAccessScope(Document document);

    /// <summary>The profiles standing for the author of the message (his and those working for his post).</summary>
    List<Profile> GetDiscussionMessageAuthorScope(DiscussionMessage message);
}
