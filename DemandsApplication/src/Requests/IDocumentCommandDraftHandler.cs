using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>A document command handler that can keep an unsent command as a draft.</summary>
public interface IDocumentCommandDraftHandler
{
	/// <summary>Stores the command as its author's draft and returns the stored draft.</summary>
	Task<IDocumentCommandDTO> SaveDraftAsync(IDocumentCommandDTO request);
}
