/*
 * Turns a search query into organization tokens. GetSimplifiedQueries first flattens the query
 * tree into a list of token checks, which may be negated. Each check is then resolved against the
 * organization's search index at the same time as the others. A check that matches no token entry
 * gives null, and those nulls are dropped from the result. Query shapes the converter cannot
 * handle throw ArgumentException before any lookup starts.
 */
using Demands.Common;
using Demands.Core.Model.Organization.OrgGroups;
using OrgStructure;
using OrgStructure.Model;
using Cyriren.SearchEngine;
using Cyriren.SearchEngine.Queries;
using System.Threading;
using Demands.Core.Model.Search;

namespace Demands.Services.OrgStructure;

public class QueryToOrgTokensConverter : IQueryToOrgTokensConverter
{
    public async Task<List<OrgToken>> GetTokens(Query query, Organization organization)
    {
        // OfType<OrgToken> drops the null results of lookups that found no entry. The order of the
        // result follows GetSimplifiedQueries, not the original query text.
        var result = (await TaskEx.WhenAll(GetSimplifiedQueries(query)
                .Select(async x => await GetTokens(x, organization, CancellationToken.None))))
            .OfType<OrgToken>().ToList();

        return result;
    }

    /// <summary>
    /// Walks the tree with an explicit stack instead of recursion. Children of a GroupQuery are
    /// pushed in order, so they are popped in reverse. The kind of group is not recorded: only its
    /// leaves survive.
    /// </summary>
    private static List<OrgQuery> GetSimplifiedQueries(Query query)
    {
        var queriesToProcess = new Stack<Query>();
        queriesToProcess.Push(query);

        var orgQueries = new List<OrgQuery>();
        while (queriesToProcess.Count > 0)
        {
            var currentQuery = queriesToProcess.Pop();
            switch (currentQuery)
            {
                // Nested groups are flattened by pushing them back onto the stack.
                case GroupQuery groupQuery:
                {
                    foreach (var subQuery in groupQuery.Queries)
                    {
                        queriesToProcess.Push(subQuery);
                    }

                    break;
                }
                case HasTokenQuery hasTokenQuery:
                    orgQueries.Add(new OrgQuery(hasTokenQuery));
                    break;
                // The OrgQuery constructor accepts a NotQuery only when it wraps a HasTokenQuery
                // directly. A negated group throws.
                case NotQuery notQuery:
                    orgQueries.Add(new OrgQuery(notQuery));
                    break;
                // Match-all queries add no token and are skipped.
                case AllwaysQuery:
                    continue;
                default:
                    throw new ArgumentException($"Cannot get tokens from query: {currentQuery}", nameof(query));
            }
        }

        return orgQueries;
    }

    private static async Task<OrgToken> GetTokens(OrgQuery query, Organization organization, CancellationToken ct)
    {
        var (tokenEntry, tokenDefinition) = await GetTokenEntryAndDefinition(query, organization, ct);

        // Either both parts are present or both are null, so this returns null exactly when no
        // entry matched the token id.
        if (tokenEntry == null || tokenDefinition == null)
        {
            return null;
        }

        // The token text comes from the index entry, while the id and the negation come from the
        // query.
        var orgToken = new OrgToken(query.TokenId, tokenDefinition, query.IsNegative, tokenEntry.StringValue);
        return orgToken;
    }

    private static async Task<(ITokenEntry tokenEntry, TokenDefinition tokenDefinition)>
        GetTokenEntryAndDefinition(OrgQuery orgQuery, Organization organization, CancellationToken ct)
    {
        // The HasTokenQuery itself serves as the documents filter, even for a negated check, so
        // entries are looked up under the positive condition.
        var request = new GetTokensByNameRequest
        {
            TokenName = orgQuery.TokenName,
            DocumentsFilter = orgQuery.Query,
        };


        var tokensEntriesList = await organization.GetSearchView().Index.GetSearchContext().GetTokensByName(request, ct);

        // SingleOrDefault throws if the index returns two entries with the same ValueId, and gives
        // null if there is none.
        var tokenEntry = tokensEntriesList.SingleOrDefault(x => x.ValueId == orgQuery.TokenId);
        // A definition is built only when an entry matched. It copies the name and display name
        // from the list's definition and passes null as the third argument.
        var tokenDefinition = tokenEntry == null
            ? null
            : new TokenDefinition(tokensEntriesList.TokenDefinition.Name,
                tokensEntriesList.TokenDefinition.DisplayName, null);
        return (tokenEntry, tokenDefinition);
    }

    /// <summary>
    /// Holds one token check taken from the query tree. Its properties are set once, by
    /// InitOrgQuery, when it is constructed.
    /// </summary>
    private class OrgQuery
    {
        public OrgQuery(HasTokenQuery hasTokenQuery)
        {
            InitOrgQuery(hasTokenQuery);
        }

        public OrgQuery(NotQuery notQuery)
        {
            if (notQuery.Query is not HasTokenQuery hasTokenQuery)
            {
                throw new ArgumentException($"Cannot get tokens from query: {notQuery}", nameof(notQuery));
            }

            InitOrgQuery(hasTokenQuery, isNegative: true);
        }

        public Query Query { get; private set; }
        public string TokenName { get; private set; }
        public long TokenId { get; private set; }
        public bool IsNegative { get; private set; }

        private void InitOrgQuery(HasTokenQuery hasTokenQuery, bool isNegative = false)
        {
            Query = hasTokenQuery;
            TokenName = hasTokenQuery.TokenName;
            TokenId = hasTokenQuery.TokenId;
            IsNegative = isNegative;
        }
    }
}
