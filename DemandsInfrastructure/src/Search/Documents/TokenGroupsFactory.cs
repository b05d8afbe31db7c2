/*
 * Builds per-definition token groups for search and suggestion results. Both public methods start
 * from GetTokenGroups, which groups index entries by definition and removes duplicate value ids.
 * Next, the registered customizers add or replace tokens, and a customizer whose definition has no
 * group gets an empty one first. Each group is then stripped of excluded tokens and cut to
 * countPerGroup. Groups with fewer than minCountPerGroup tokens are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Services.Search;

using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents
{
    internal class TokenGroupsFactory
    {
        private readonly TokenDefinitionProvider _tokenDefinitions;

        /// <summary>
        /// Keyed by each customizer's Definition. ToDictionary throws if two customizers report the
        /// same definition.
        /// </summary>
        private readonly Dictionary<TokenDefinition, TokenDefinitionCustomizer> _tokenCustomizersMap;

        #region Public

        public List<TokenGroup> CreateSearchTokensGroups(
            IEnumerable<TokensEntriesList> list,
            IEnumerable<IToken> tokensToExclude,
            int countPerGroup,
            int minCountPerGroup = 1,
            string term = default)
        {
            // For search, exclusion goes by token id alone, whatever group the token is in.
            var exceptIds = tokensToExclude.Select(x => x.Id).ToHashSet();

            var final = GetTokenGroups(list);

            // A term that is null, empty or only whitespace skips the customizers entirely.
            term = term?.Trim();

            if (!term.IsNullOrEmpty())
            {
                foreach (var definition in _tokenCustomizersMap.Keys)
                {
                    var tokenGroup = final.SingleOrDefault(x => x.Definition == definition);
                    if (tokenGroup == default)
                    {
                        final.Add(tokenGroup = CreateEmptyTokenGroup(definition));
                    }

                    _tokenCustomizersMap[definition].OnSearchTokens(term, tokenGroup);
                }
            }

            foreach (var tokenGroup in final)
            {
                var tokens = tokenGroup.Tokens;
                // Exclusion and trimming run after the customizers, so tokens they added are
                // filtered too. Trimming keeps the front of the list.
                tokens.RemoveAll(x => exceptIds.Contains(x.Id));
                if (tokens.Count > countPerGroup)
                {
                    // With 8 tokens and countPerGroup 5, this removes the 3 at indexes 5 to 7.
                    tokens.RemoveRange(countPerGroup, tokens.Count - countPerGroup);
                }
            }

            return final.Where(x => x.Tokens.Count >= minCountPerGroup).ToList();
        }

        public List<TokenGroup> CreateSuggestedTokensGroups(
            IEnumerable<TokensEntriesList> list,
            IEnumerable<TokenDefinition> onlyDefinitions,
            IEnumerable<IToken> tokensToExclude,
            int countPerGroup,
            int minCountPerGroup = 1,
            string term = default)
        {
            // Excluded ids are grouped by each token's Definition value and looked up below by the
            // group definition's Name, so exclusion here is per group.
            var exceptIdsMap = tokensToExclude.GroupBy(x => x.Definition).ToDictionary(x => x.Key, x => x.Select(v => v.Id).ToHashSet());
            var final = GetTokenGroups(list);

            // Only customizers for definitions that were both registered and requested run. They
            // run even when term is null.
            var customizers = _tokenCustomizersMap.Keys.Intersect(onlyDefinitions).ToList();

            foreach (var definition in customizers)
            {
                var tokenGroup = final.SingleOrDefault(x => x.Definition == definition);
                if (tokenGroup == default)
                {
                    final.Add(tokenGroup = CreateEmptyTokenGroup(definition));
                }

                _tokenCustomizersMap[definition].OnGetSuggestedTokens(term, tokenGroup);
            }

            foreach (var tokenGroup in final)
            {
                var tokens = tokenGroup.Tokens;
                if (exceptIdsMap.TryGetValue(tokenGroup.Definition.Name, out var exceptIds))
                    tokens.RemoveAll(x => exceptIds.Contains(x.Id));

                if (tokens.Count > countPerGroup)
                {
                    tokens.RemoveRange(countPerGroup, tokens.Count - countPerGroup);
                }
            }

            return final.Where(x => x.Tokens.Count >= minCountPerGroup).ToList();
        }

        #endregion

        private List<TokenGroup> GetTokenGroups(IEnumerable<TokensEntriesList> list)
        {
            return list
                .SelectMany(x => x, (x, y) => (TokenDefinition: x.TokenDefinition , Entry: y ))
                .GroupBy(x => x.TokenDefinition)
                .Select(x =>
                {
                    // The definition is resolved by name through the provider, so groups carry the
                    // provider's instance rather than the list's.
                    var definition = _tokenDefinitions.Get(x.Key.Name);
                    // DistinctBy keeps the first entry for each ValueId, and that ValueId becomes
                    // the token id.
                    var tokens = x.DistinctBy(a => a.Entry.ValueId).Select(t => new Token(t.Entry.ValueId, definition, false, t.Entry.StringValue));
                    
                    return new TokenGroup(definition, tokens);
                })
                .ToList();
        }

        private TokenGroup CreateEmptyTokenGroup(TokenDefinition definition)
        {
            return new TokenGroup(definition, Enumerable.Empty<Token>());
        }

        public TokenGroupsFactory(TokenDefinitionProvider tokenDefinitions,
            IEnumerable<TokenDefinitionCustomizer> tokenCustomizers)
        {
            _tokenDefinitions = tokenDefinitions;
            // A customizer list with duplicate definitions makes the constructor throw.
            _tokenCustomizersMap = tokenCustomizers.ToDictionary(x => x.Definition);
        }
    }
}
