using Demands.Core.CommandPattern;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services;

/// <summary>
/// Reads documents (through the cache) and runs document commands: each command is checked and
/// applied by the action its document type registers for it, one command per document at a time.
/// </summary>
public interface IDocumentService
{
    Task<DocumentDetails> GetDetails(Guid documentId);

    Task<Document> Get(Guid documentId);

    Task<List<Tag>> GetTags(Guid documentId);

    Task<List<DiscussionMessageInfo>> GetDiscussion(Guid documentId);

    Task<DocumentDetails> GetDetailsBypassCache(Guid documentId);

    Task<Document> GetBypassCache(Guid documentId);

    /// <summary>Creates and stores a new document of the type, authored by the profile.</summary>
    Task<Document> CreateNewDocument(DocumentType type, Profile profile, Guid? documentId = null);

    Task ExecuteCommand(DocumentCommand command);

    /// <summary>Runs the transaction alone on the document and saves what it changed.</summary>
    Task ExecuteTransaction(Guid documentId, Func<Task<Document>> transaction);

    List<DocumentCommand> GetAllCommandsBlanksFor(Document document, Profile profile);

    List<TDocumentCommand> GetCommandsBlanksFor<TDocumentCommand>(Document document, Profile profile)
        where TDocumentCommand : IDocumentCommand;

    IDocumentAction GetActionFor<TDocumentCommand>(Document document, Profile profile)
        where TDocumentCommand : IDocumentCommand;
}
