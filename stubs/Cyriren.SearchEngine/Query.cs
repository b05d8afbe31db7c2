// Stand-in for Cyriren.SearchEngine: a search query, built as a tree of conditions on a document's
// tokens: Query.Build(doc => doc["Name"].ValueEquals(x) & !doc["Other"].Any() | doc.Any).
using Cyriren.SearchEngine.Queries;

namespace Cyriren.SearchEngine;

public abstract class Query
{
    public static Query Build(Func<QueryableDocument, Query> build)
    {
        ArgumentNullException.ThrowIfNull(build);
        return build(QueryableDocument.Instance) ?? new AllwaysQuery();
    }

    public static Query operator &(Query left, Query right) => GroupQuery.Combine(GroupOperator.And, left, right);
    public static Query operator |(Query left, Query right) => GroupQuery.Combine(GroupOperator.Or, left, right);
    public static Query operator !(Query query) => new NotQuery(query);

    /// <summary>
    /// Whether the document meets the query for the holders of the context; <paramref name="score"/>
    /// counts the token conditions met, which ranked searches order by.
    /// </summary>
    internal abstract bool Matches(IndexedDocument document, MatchContext context, out double score);

    /// <summary>The document side of a query under construction.</summary>
    public sealed class QueryableDocument
    {
        internal static readonly QueryableDocument Instance = new();

        private QueryableDocument()
        {
        }

        /// <summary>Met by every document.</summary>
        public Query Any => new AllwaysQuery();

        public QueryableToken this[string tokenName] => new(tokenName);
    }
}

/// <summary>Holders the search runs for (null: no restriction) and the index's token declarations.</summary>
internal sealed class MatchContext
{
    public IReadOnlySet<Guid> Scope { get; init; }
    public Func<string, TokenInfo> TokenInfo { get; init; } = _ => null;
}
