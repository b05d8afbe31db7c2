/*
 * Declares the document search of the public API: listing and counting documents by option DTOs,
 * searching tokens, and listing token definitions. Of these, only GetTokenTypes takes no
 * cancellation token.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.Api;

public interface IDocumentSearchApiService
{
	Task<List<DocumentListItemApiDTO>> Search(DocumentSearchOptionsApiDTO options, CancellationToken ct);

	Task<int> Count(DocumentCountOptionsApiDTO options, CancellationToken ct);

	Task<List<TokenApiDTO>> SearchTokens(TokenSearchOptionsApiDTO options, CancellationToken ct);

	List<TokenDefinitionApiDTO> GetTokenTypes();
}
