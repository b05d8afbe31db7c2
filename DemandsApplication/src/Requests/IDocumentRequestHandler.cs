using Demands.Core.Model.Documents;
using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>
/// A handler of a request on one document; it offers the drafts of its request that the current
/// user may send for the document.
/// </summary>
public interface IDocumentRequestHandler : IRequestHandler
{
	IEnumerable<IDocumentRequestDTO> GetDrafts(Document document);
}
