/*
 * Declares the public API search of document types by a term.
 */
using Demands.DTO;
using Demands.Services;
using Demands.Services.Types;

namespace Demands.Application.Api;

public interface IDocumentTypeApiService
{
	List<DocumentTypeApiDTO> Search(string term);
}
