using Demands.Application.Requests;

namespace Demands.Application.Mobile;

/// <summary>Marks the document command handlers of the mobile API.</summary>
public interface IDocumentCommandMobileHandler : IDocumentRequestHandler
{
}
