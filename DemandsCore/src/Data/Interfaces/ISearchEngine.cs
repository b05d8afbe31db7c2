using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// The index of documents by their search tokens.
/// </summary>
public interface ISearchEngine
{
    /// <summary>A list item of the document, or null when none of its holders is in scope.</summary>
    DocumentListItem ConvertDocumentToListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders);
    DocumentListItem ConvertToDocumentWithTasksListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders);
    /// <summary>Whether the document matches all the tokens for one of the holders.</summary>
    bool Check(DocumentDetails details, IEnumerable<IToken> tokens, IEnumerable<Guid> holders);
    Task<List<TokenGroup>> SearchTokens(string term, IEnumerable<TokenDefinition> filterDefinitions, IEnumerable<IToken> filterTokens, IEnumerable<Guid> holderScope, int perGroupCount, IComparer<TokenGroup> comparer = null, CancellationToken ct = default);
    /// <summary>The count of documents matching each token set.</summary>
    Task<int[]> CountDocuments(IEnumerable<IToken[]> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default);
    Task<int> CountDocuments(IEnumerable<IToken> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default);
    Task<IReadOnlyList<IReadOnlySet<Guid>>> SearchDocumentIds(IEnumerable<IToken[]> tokenBatches, IEnumerable<Guid> holderScope, CancellationToken ct = default);
    Task<List<TokenGroup>> GetSuggestedTokens(IEnumerable<Guid> holderScope, IEnumerable<IToken> filterTokens, IEnumerable<TokenDefinition> definitions, int perGroupCount, CancellationToken ct = default);
    Task<List<DocumentListItem>> SearchDocuments(SearchOptions options, CancellationToken ct = default);
    Task<List<DocumentListItem>> GetDocumentsWithTasks(SearchOptions options, CancellationToken ct = default);
    Task Update(DocumentDetails details);
}
