// Stand-in for Cyriren.SearchEngine: what a search context is asked for.
namespace Cyriren.SearchEngine;

public class SearchDocumentsRequest
{
    /// <summary>Null: every document.</summary>
    public Query SearchQuery { get; set; }
    public int StartIndex { get; set; }
    public int Count { get; set; }

    /// <summary>Tokens to load into each found document; null loads all.</summary>
    public string[] TokensToReturn { get; set; }

    /// <summary>Null keeps the order documents were put in.</summary>
    public SortTokenInfo SortToken { get; set; }
}

public class SortTokenInfo
{
    public string Name { get; set; }
    public SortDirection Direction { get; set; }
    public TokenSortField Field { get; set; }
}

/// <summary>Distinct token values whose string or terms contain the pattern, per token name.</summary>
public class SearchTokensRequest
{
    /// <summary>Null or empty: every value.</summary>
    public string Pattern { get; set; }
    public int CountPerTokenName { get; set; }

    /// <summary>Only values of documents meeting this query count; null: all documents.</summary>
    public Query DocumentsFilter { get; set; }

    /// <summary>Null: every token of the index.</summary>
    public string[] TokensNames { get; set; }
}

public class GetTokensByNamesRequest
{
    public Query DocumentsFilter { get; set; }
    public string[] TokensNames { get; set; }
    public int CountPerTokenName { get; set; }
}

public class GetTokensByNameRequest
{
    public string TokenName { get; set; }
    public Query DocumentsFilter { get; set; }

    /// <summary>0: no limit.</summary>
    public int Count { get; set; }
}
