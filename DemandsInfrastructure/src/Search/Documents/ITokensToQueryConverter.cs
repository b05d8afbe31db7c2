using Demands.Core.Model.Search;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Turns the chosen search tokens into a query over the document index.
/// </summary>
public interface ITokensToQueryConverter
{
    /// <summary>No tokens: every document.</summary>
    Cyriren.SearchEngine.Query GetQuery(IEnumerable<IToken> tokens);
}
