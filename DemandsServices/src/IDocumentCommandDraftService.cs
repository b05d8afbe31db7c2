using Demands.Core.Model.Commands;

namespace Demands.Services;

/// <summary>Keeps commands a user filled in but has not run yet (drafts), with their document.</summary>
public interface IDocumentCommandDraftService
{
    Task SaveDraft(DocumentCommand command);
}
