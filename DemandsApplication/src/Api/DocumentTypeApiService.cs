/*
 * Lists document types, optionally filtered by the start of their names.
 */
using Demands.Application.Public.Api;
using Demands.DTO;
using Demands.Services;
using Demands.Services.Types;

namespace Demands.Application.Api;

public class DocumentTypeApiService : BaseService, IDocumentTypeApiService
{
	private IDocumentTypeProvider documentTypeProvider;

	public DocumentTypeApiService(IDocumentTypeProvider documentTypeProvider)
	{
		this.documentTypeProvider = documentTypeProvider;
	}

	public List<DocumentTypeApiDTO> Search(string term)
	{
		var types = documentTypeProvider.GetAllTypes();
		// A null or empty term returns every type. Otherwise names are matched by a
		// case-insensitive prefix of the trimmed term, so a term of only spaces trims to empty and
		// also matches every type.
		return term.IsNullOrEmpty() ? types.Select(x => x.ToApiDTO()).ToList() :
			types.Where(x => x.Name.ToLowerInvariant().StartsWith(term.Trim().ToLowerInvariant()))
				.Select(x => x.ToApiDTO()).ToList();
	}
}
