using Demands.Application.Requests;

namespace Demands.Application.Mobile;

/// <summary>Marks the document request handlers of the mobile API (their drafts go to the app).</summary>
public interface IDocumentRequestMobileHandler : IDocumentRequestHandler
{
}
