namespace Demands.Core.Model.Search;

/// <summary>
/// Which value of the sort token orders the documents.
/// </summary>
public enum TokenSortField
{
    /// <summary>No field given: the search uses its default.</summary>
    None,

    /// <summary>The token's number.</summary>
    Number,

    /// <summary>The token's creation date.</summary>
    DateCreate,

    /// <summary>Another name of <see cref="DateCreate"/>.</summary>
    Created = DateCreate,
}
