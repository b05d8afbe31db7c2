/*
 * Orders search token groups by a fixed weight per token definition. Lower weights come first, so
 * document type sorts before number, and free text sorts last.
 */
using Demands.Core.Data;
using Demands.Core.Model.Search;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Search;

public sealed class DefaultTokenGroupComparer(TokenDefinitionProvider tokenDefinitions) : IComparer<TokenGroup>
{
    /// <summary>
    /// Indexer assignment in the initializer means a repeated definition key overwrites the earlier
    /// weight instead of throwing.
    /// </summary>
    private readonly IReadOnlyDictionary<string, int> _weightByTokenDefinitionMap = new Dictionary<string, int>
    {
        [tokenDefinitions.DocumentType] = 1,
        [tokenDefinitions.Number] = 2,
        [tokenDefinitions.AuthorOrgUnit] = 3,
        [tokenDefinitions.ReceiverOrgUnit] = 4,
        [tokenDefinitions.Month] = 5,
        [tokenDefinitions.Year] = 6,
        [tokenDefinitions.AuthorEmployee] = 7,
        [tokenDefinitions.ImplementorEmployee] = 8,
        [tokenDefinitions.ApproverEmployee] = 9,
        [tokenDefinitions.Deadline] = 10,
        [tokenDefinitions.Contractor] = 101,
        [tokenDefinitions.Text] = 1000,
    };

    /// <summary>
    /// Groups with equal weights compare as 0, including two groups with unlisted definitions.
    /// </summary>
    public int Compare(TokenGroup x, TokenGroup y)
    {
        var xWeight = GetWeight(x);
        var yWeight = GetWeight(y);
        var compareResult = xWeight.CompareTo(yWeight);
        return compareResult;
    }

    private int GetWeight(TokenGroup g)
    {
        // Unlisted definitions get 100. That places them after Deadline (10) but before Contractor
        // (101) and Text (1000).
        return _weightByTokenDefinitionMap.GetValueOrDefault(g.Definition, defaultValue: 100);
    }
}
