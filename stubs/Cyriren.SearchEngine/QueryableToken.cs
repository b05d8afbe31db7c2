// Stand-in for Cyriren.SearchEngine: conditions on one token of a document.
using Cyriren.SearchEngine.Queries;

namespace Cyriren.SearchEngine;

public sealed class QueryableToken
{
    public string TokenName { get; }

    internal QueryableToken(string tokenName)
    {
        TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
    }

    /// <summary>The token has a value with this value id (or a variable of that id holds).</summary>
    public Query HasTokenWithId(long valueId) => new HasTokenQuery(TokenName, valueId);

    public Query ValueEquals(Guid value) => new HasTokenQuery(TokenName, SearchEngine.GenerateValueId(value));

    public Query ValueEquals(long value) => new HasTokenQuery(TokenName, SearchEngine.GenerateValueId(value));

    /// <summary>The token has at least one value the searching holders may see.</summary>
    public Query Any() => new AnyTokenQuery(TokenName);

    /// <summary>The token's string value contains the text, case-insensitively (empty text: always).</summary>
    public Query ContainsText(string text) => new ContainsTextQuery(TokenName, text);

    /// <summary>A date value between the bounds; a null bound leaves that side open.</summary>
    public Query ValueInRange(DateTime? from, DateTime? to, RangeLimitsInclusion inclusion = RangeLimitsInclusion.Both) =>
        new ValueInRangeQuery(TokenName, from?.Ticks, to?.Ticks, inclusion, isDate: true);

    /// <summary>A number value between the two numbers, both included, whichever of them is smaller.</summary>
    public Query ValueInRange(long from, long to) =>
        new ValueInRangeQuery(TokenName, Math.Min(from, to), Math.Max(from, to), RangeLimitsInclusion.Both, isDate: false);
}
