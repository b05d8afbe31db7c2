using Demands.Core.Model.Documents;
using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>Finds the handler of a document request by the document type and the request name.</summary>
public interface IDocumentRequestResolver
{
	Type? GetHandlerType(IDocumentRequestDTO request);

	/// <summary>All the handler types registered for the type of the document.</summary>
	IEnumerable<Type> GetHandlerTypes(Document document);
}
