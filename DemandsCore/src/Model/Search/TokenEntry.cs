namespace Demands.Core.Model.Search;

/// <summary>
/// One value of a search token as a document list row carries it (copied from the search index).
/// </summary>
public class TokenEntry
{
    public string StringValue { get; set; }
    public Guid? GuidValue { get; set; }
    public long? NumberValue { get; set; }
    public decimal? DecimalValue { get; set; }
    public DateTime? DateTimeValue { get; set; }
}
