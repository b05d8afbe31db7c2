// Stand-in for Cyriren.SearchEngine: sort directions and value choices for tokens and documents.
namespace Cyriren.SearchEngine;

public enum SortDirection
{
    Ascending,
    Descending
}

/// <summary>Which value of the sort token orders documents; None uses the token's declared sort.</summary>
public enum TokenSortField
{
    None,
    Number,
    DateCreate
}

/// <summary>Which ends of a range belong to it.</summary>
[Flags]
public enum RangeLimitsInclusion
{
    None = 0,
    Start = 1,
    End = 2,
    Both = Start | End,
    IncludeStart = Start
}
