// Stand-in for Cyriren.SearchEngine: the kinds of query nodes a query tree is made of.
namespace Cyriren.SearchEngine.Queries;

public enum GroupOperator
{
    And,
    Or
}

/// <summary>All (And) or any (Or) of the queries; nested groups of the same operator are flattened.</summary>
public sealed class GroupQuery : Query
{
    public GroupOperator Operator { get; }
    public IReadOnlyList<Query> Queries { get; }

    public GroupQuery(GroupOperator @operator, IEnumerable<Query> queries)
    {
        Operator = @operator;
        Queries = queries.ToList();
    }

    internal static Query Combine(GroupOperator @operator, Query left, Query right)
    {
        if (left == null) return right;
        if (right == null) return left;
        var parts = new List<Query>();
        foreach (var query in new[] { left, right })
        {
            if (query is GroupQuery group && group.Operator == @operator) parts.AddRange(group.Queries);
            else parts.Add(query);
        }

        return new GroupQuery(@operator, parts);
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        score = 0;
        var any = false;
        foreach (var query in Queries)
        {
            if (query.Matches(document, context, out var s))
            {
                any = true;
                score += s;
            }
            else if (Operator == GroupOperator.And)
            {
                score = 0;
                return false;
            }
        }

        return Operator == GroupOperator.And || any;
    }

    public override string ToString() => "(" + string.Join(Operator == GroupOperator.And ? " & " : " | ", Queries) + ")";
}

public sealed class NotQuery : Query
{
    public Query Query { get; }

    public NotQuery(Query query)
    {
        Query = query ?? throw new ArgumentNullException(nameof(query));
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        score = 0;
        return !Query.Matches(document, context, out _);
    }

    public override string ToString() => "!" + Query;
}

/// <summary>Met by every document, adding nothing to its rank.</summary>
public sealed class AllwaysQuery : Query
{
    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        score = 0;
        return true;
    }

    public override string ToString() => "any";
}

public sealed class HasTokenQuery : Query
{
    public string TokenName { get; }
    public long TokenId { get; }

    public HasTokenQuery(string tokenName, long tokenId)
    {
        TokenName = tokenName;
        TokenId = tokenId;
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        var values = document.Visible(TokenName, context.Scope);
        var variable = context.TokenInfo(TokenName)?.Variables.FirstOrDefault(x => x.ValueId == TokenId);
        var met = variable != null
            ? values.Any(x => variable.Predicate(x.NumberValue))
            : values.Any(x => x.ValueId == TokenId);
        score = met ? 1 : 0;
        return met;
    }

    public override string ToString() => $"{TokenName}={TokenId}";
}

public sealed class AnyTokenQuery : Query
{
    public string TokenName { get; }

    public AnyTokenQuery(string tokenName)
    {
        TokenName = tokenName;
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        var met = document.Visible(TokenName, context.Scope).Any();
        score = met ? 1 : 0;
        return met;
    }

    public override string ToString() => $"{TokenName}=*";
}

public sealed class ContainsTextQuery : Query
{
    public string TokenName { get; }
    public string Text { get; }

    public ContainsTextQuery(string tokenName, string text)
    {
        TokenName = tokenName;
        Text = text?.Trim() ?? string.Empty;
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        var met = Text.Length == 0 || document.Visible(TokenName, context.Scope).Any(x =>
            x.StringValue?.Contains(Text, StringComparison.CurrentCultureIgnoreCase) == true ||
            x.Terms.Any(t => t.Contains(Text, StringComparison.CurrentCultureIgnoreCase)));
        score = met ? 1 : 0;
        return met;
    }

    public override string ToString() => $"{TokenName}~\"{Text}\"";
}

/// <summary>A date (compared by ticks) or number value within bounds; a null bound is open.</summary>
public sealed class ValueInRangeQuery : Query
{
    public string TokenName { get; }
    public long? From { get; }
    public long? To { get; }
    public RangeLimitsInclusion Inclusion { get; }
    public bool IsDate { get; }

    public ValueInRangeQuery(string tokenName, long? from, long? to, RangeLimitsInclusion inclusion, bool isDate)
    {
        TokenName = tokenName;
        From = from;
        To = to;
        Inclusion = inclusion;
        IsDate = isDate;
    }

    internal override bool Matches(IndexedDocument document, MatchContext context, out double score)
    {
        var met = document.Visible(TokenName, context.Scope)
            .Select(x => IsDate ? x.DateTimeValue?.Ticks : x.NumberValue)
            .Any(x => x != null && InRange(x.Value));
        score = met ? 1 : 0;
        return met;
    }

    private bool InRange(long value)
    {
        if (From != null && (Inclusion.HasFlag(RangeLimitsInclusion.Start) ? value < From : value <= From)) return false;
        if (To != null && (Inclusion.HasFlag(RangeLimitsInclusion.End) ? value > To : value >= To)) return false;
        return true;
    }

    public override string ToString() => $"{TokenName} in {From}..{To} ({Inclusion})";
}
