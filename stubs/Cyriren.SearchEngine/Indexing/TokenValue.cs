// Stand-in for Cyriren.SearchEngine: a token value as the index stores it, with its search terms
// and the holders who may see it (null: everyone).
namespace Cyriren.SearchEngine;

public sealed class TokenValue : ITokenEntry
{
    public string Name { get; init; }
    public long ValueId { get; init; }
    public long Id => ValueId;
    public string StringValue { get; init; }
    public Guid? GuidValue { get; init; }
    public long? NumberValue { get; init; }
    public decimal? DecimalValue { get; init; }
    public DateTime? DateTimeValue { get; init; }

    /// <summary>Words a token search pattern is matched against.</summary>
    public IReadOnlyList<string> Terms { get; init; } = Array.Empty<string>();

    /// <summary>Null: visible to everyone.</summary>
    public IReadOnlyCollection<Guid> Holders { get; init; }

    internal bool IsVisibleTo(IReadOnlySet<Guid> scope) =>
        scope == null || Holders == null || Holders.Any(scope.Contains);

    public override string ToString() => $"{Name}:{ValueId} ({StringValue ?? GuidValue?.ToString() ?? NumberValue?.ToString() ?? DateTimeValue?.ToString("O")})";
}
