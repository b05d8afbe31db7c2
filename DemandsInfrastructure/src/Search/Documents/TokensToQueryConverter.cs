/*
 * Builds one index query from the chosen tokens. Nulls and repeats are dropped, tokens are grouped
 * by definition name, and each group becomes one query, through its customizer or a plain id
 * match. The group queries are then ANDed, and the whole token list is passed down so a customizer
 * can see the other choices.
 */
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Tokens of different definitions must all match (AND). Positive tokens of one definition are ORed,
/// unless their customizer asks for AND; its negative tokens come after them and are ANDed.
/// A definition with a customizer gets its token queries from it.
/// </summary>
internal class TokensToQueryConverter : ITokensToQueryConverter
{
    private readonly Dictionary<string, TokenDefinitionCustomizer> _customizers;

    public Query GetQuery(IEnumerable<IToken> tokens)
    {
        // Distinct removes repeats by the tokens' own equality, so a token chosen twice adds only
        // one clause.
        var list = (tokens ?? Enumerable.Empty<IToken>()).Where(x => x != null).Distinct().ToList();
        if (list.Count == 0)
        {
            return Query.Build(x => x.Any);
        }

        return list
            .GroupBy(x => x.Definition)
            .Select(x => GetDefinitionGroupQuery(x.Key, x.OrderBy(t => t.IsNegative).ToList(), list))
            .Aggregate((q1, q2) => q1 & q2);
    }

    private Query GetDefinitionGroupQuery(string definition, IReadOnlyList<IToken> tokens, IReadOnlyCollection<IToken> allTokens)
    {
        _customizers.TryGetValue(definition ?? string.Empty, out var customizer);
        var useAnd = customizer?.UseAndTokenQueryBehaviour == true;

        // A group is never empty, so the first token always exists and seeds the query; if a group
        // holds only negatives, that seed is its first negation.
        var query = GetTokenQuery(customizer, tokens[0], allTokens);
        foreach (var token in tokens.Skip(1))
        {
            var tokenQuery = GetTokenQuery(customizer, token, allTokens);
            query = token.IsNegative || useAnd ? query & tokenQuery : query | tokenQuery;
        }

        return query;
    }

    private static Query GetTokenQuery(TokenDefinitionCustomizer customizer, IToken token, IReadOnlyCollection<IToken> allTokens)
    {
        if (customizer != null)
        {
            return customizer.GetTokenQuery(token, allTokens);
        }

        var definition = token.Definition;
        return token.IsNegative
            ? Query.Build(doc => !doc[definition].HasTokenWithId(token.Id))
            : Query.Build(doc => doc[definition].HasTokenWithId(token.Id));
    }

    public TokensToQueryConverter(IEnumerable<TokenDefinitionCustomizer> customizers)
    {
        _customizers = customizers.ToDictionary(x => x.Definition.Name);
    }
}
