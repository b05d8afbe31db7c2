using Demands.Application.Requests;

namespace Demands.Application.Mobile;

/// <summary>Marks the document query handlers of the mobile API.</summary>
public interface IDocumentQueryMobileHandler : IDocumentRequestHandler
{
}
