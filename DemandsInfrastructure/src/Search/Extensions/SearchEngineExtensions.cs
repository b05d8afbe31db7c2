/*
 * Maps the model's sort direction and token sort field enums, member by member, onto the search
 * engine's enums of the same names. Any value outside the listed members throws
 * ArgumentOutOfRangeException.
 */
using Demands.Core.Model.Search;

namespace Demands.Infrastructure.Search.Extensions;

/// <summary>
/// Conversions of the model's sort settings to the search engine's.
/// </summary>
public static class SearchEngineExtensions
{
    public static Cyriren.SearchEngine.SortDirection ToSearchEngineSortDirection(this SortDirection self) => self switch
    {
        SortDirection.Ascending => Cyriren.SearchEngine.SortDirection.Ascending,
        SortDirection.Descending => Cyriren.SearchEngine.SortDirection.Descending,
        _ => throw new ArgumentOutOfRangeException(nameof(self), self, null)
    };

    /// <summary>
    /// Only None, Number and DateCreate are mapped, so a new member of the model enum throws here
    /// until a case is added for it.
    /// </summary>
    public static Cyriren.SearchEngine.TokenSortField ToSearchEngineTokenSortField(this TokenSortField self) => self switch
    {
        TokenSortField.None => Cyriren.SearchEngine.TokenSortField.None,
        TokenSortField.Number => Cyriren.SearchEngine.TokenSortField.Number,
        TokenSortField.DateCreate => Cyriren.SearchEngine.TokenSortField.DateCreate,
        _ => throw new ArgumentOutOfRangeException(nameof(self), self, null)
    };
}
